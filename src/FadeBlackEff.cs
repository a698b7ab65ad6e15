/*
 * Toggles a darkening overlay for one camp. Its SpriteRenderer is hidden when that camp's bullet
 * event fires and shown again on its block event, and the camp that moves first starts with it
 * hidden.
 */
using UnityEngine;
using System.Collections;

public class FadeBlackEff : MonoBehaviour {

	[Range(0, 1)]
	public float fadeIntensity;
	public float speed;
	public Camp camp;

	SpriteRenderer sr;

	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer>();
		if (camp == Camp.Red) {
			GameManger.instance.RedBulletEvent += Show;
			GameManger.instance.RedBlockEvent += Dispear;
		}
		else {
			GameManger.instance.BlueBulletEvent += Show;
			GameManger.instance.BlueBlockEvent += Dispear;
		}
		if (camp == GlobleData.firstCamp) {
			Show();
		}
	}

	public void Show()
	{
		sr.enabled = false;
	}

	public void Dispear()
	{
		sr.enabled = true;
	}

	/// <summary>
	/// Lowers alpha by deltaTime times speed each frame until it reaches zero, and FadeDispear
	/// raises it the same way up to fadeIntensity.
	/// </summary>
	IEnumerator FadeShow()
	{
		while(sr.color.a > 0)
		{
			sr.color -= new Color(0, 0, 0,Time.deltaTime) * speed;
			yield return 0;
		}
	}

	IEnumerator FadeDispear()
	{
		while(sr.color.a < fadeIntensity)
		{
			sr.color += new Color(0, 0, 0, Time.deltaTime) * speed;
			yield return 0;
		}
	}



}
