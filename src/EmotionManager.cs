/*
 * Drives a character's expression sprite and name label for one camp. Awake caches the
 * SpriteRenderer and the Text under the child Canvas/Text. Start subscribes to that camp's four
 * SpeakController events, loads the name and four sprites from GlobleData and shows the Normal
 * sprite. Each handler then swaps the displayed sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmotionManager : MonoBehaviour {
	Sprite Normal;
	Sprite Combo;
	Sprite Success;
	Sprite Dangerous;
	string characterName;
	public Camp camp;

	SpriteRenderer sr;
	Text text;

	void Awake() {
		sr = GetComponent<SpriteRenderer>();
		text = transform.Find("Canvas").Find("Text").GetComponent<Text>();
	}

	// Use this for initialization
	void Start () {

		switch(camp) {
		case Camp.Blue:
			SpeakController.instance.ComboBlue += OnCombo;
			SpeakController.instance.SuccessBlue += OnSuccess;
			SpeakController.instance.NormalBlue += OnNormal;
			SpeakController.instance.DangerousBlue += OnDagerous;
			break;
		case Camp.Red:
			SpeakController.instance.ComboRed += OnCombo;
			SpeakController.instance.SuccessRed += OnSuccess;
			SpeakController.instance.NormalRed += OnNormal;
			SpeakController.instance.DangerousRed += OnDagerous;
			break;
		default:
			break;
		}

		// Fills the name and all four sprites through ref arguments, and the handlers rely on the
		// values set here.
		GlobleData.GetCharacter(camp, ref characterName, ref Normal, ref Combo, ref Dangerous, ref Success);

		sr.sprite = Normal;
		text.text = characterName.ToString();
	}

	private void OnNormal()
	{
		sr.sprite = Normal;
	}

	private void OnCombo()
	{
		sr.sprite = Combo;
	}

	private void OnDagerous()
	{
		sr.sprite = Dangerous;
	}

	private void OnSuccess()
	{
		sr.sprite = Success;
	}


}
