/*
 * Animates an object by spinning it or pulsing its scale each frame until stopped. Two coroutines
 * stop that idle motion to pick a starting direction, and the parameterless one also sets
 * GlobleData.firstCamp from a random angle and spins down with sound.
 */
using UnityEngine;
using System.Collections;

public class RotateSelf : MonoBehaviour {
	public AudioClip aud1;
	public AudioClip aud2;
	public float speed;
	public float scale;
	public float scaleSpeed;
	public bool isRotate;
	private float timer;
	private bool stop;
	private Vector3 oScale;
	public GameObject arra;
	public Animator rotater;
	private float timaer;

	void Start() {
		oScale = transform.localScale;
	}

	// Update is called once per frame
	void Update () {

		if (stop) {
			return;
		}

		if (isRotate) {
			OnRotate();
		}
		else {
			OnScale();
		}

		timer += Time.deltaTime;
	}

	void OnRotate()
	{
		transform.Rotate(Vector3.forward * Time.deltaTime * speed * 100);
	}

	void OnScale()
	{
		// Adds a sine-shaped step each frame, so the scale swings back and forth around its
		// starting size instead of growing.
		transform.localScale += Time.deltaTime * Mathf.Sin(timer * scaleSpeed) * Vector3.one * scale;
	}

	public void StopRo()
	{
		stop = true;
		transform.localScale = oScale;
	}

	public IEnumerator RandomFirst(int startNumber)
	{
		stop = true;

		if (arra != null) {
			arra.SetActive(true);
		}
		int dir = 0;

		if (startNumber == 0) {
			// Integer Random.Range excludes the maximum, so this gives 90–269, and the other
			// branch gives 0–89 or 270–359.
			dir = Random.Range(90, 270);
		}
		else {
			int v = Random.Range(0, 2);
			if (v == 0) {
				dir = Random.Range(0, 90);
			}
			else {
				dir = Random.Range(270, 360);
			}
		}

		transform.eulerAngles = new Vector3(0, 0, dir);
		rotater.enabled = true;
		yield return new WaitForSeconds(2.0f);
		
	}

	public IEnumerator RandomFirst()
	{
		float timer = 360;
		stop = true;
		yield return 0;
		speed = 2000;
		int v = Random.Range(0, 360);
		// Angles 1–179 give Red, while 0 and 180–359 give Blue.
		if (v > 0 && v < 180)
		{
			GlobleData.firstCamp = Camp.Red;
		}
		else {
			GlobleData.firstCamp = Camp.Blue;
		}
		Debug.Log("" + v);
		transform.localEulerAngles = new Vector3(0, 0, v); 
		// Speed falls by 25 per frame, so the spin lasts 80 frames. timer starts at 360, so the
		// first frame already plays aud1, and it plays again after each further 360 degrees of
		// rotation. Audio exceptions are swallowed.
		while(speed > 0)
		{
			transform.Rotate(Vector3.forward * Time.deltaTime * speed);
			timer += Time.deltaTime * speed;
			yield return null;
			speed -= 25;
			if (timer > 360) {
				timer = 0;
				try {
					AudioManager.Instance.PlayAudio(aud1, 1f);
				}
				catch{
				}
			}
		}
		try {
			AudioManager.Instance.PlayAudio(aud2, 1f);
		}
		catch{
		}

	}
}
