/*
 * Pulses scale with a sine wave whose phase advances a fixed 0.02 × speed per frame, regardless of
 * frame time.
 */
using UnityEngine;

public class ScaleSpring : MonoBehaviour {
	public float speed;
	public float scale;
	private float timer;

	void Update () {
		transform.localScale += Vector3.one * Mathf.Sin(timer) * scale * 0.001f;
	}

	void LateUpdate()
	{
		timer += 0.02f * speed;
	}
}
