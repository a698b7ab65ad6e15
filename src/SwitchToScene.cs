/*
 * Loads sceneName when the attached Button is clicked. In networked mode it first maps this
 * GameObject's name "0"–"8" to a GoldSite in GlobleData. It loads only if the user's gold exceeds
 * that site's integer value, and otherwise opens the add-gold menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class SwitchToScene : MonoBehaviour {
	public string sceneName;

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(OnButton);
	}

	private static Dictionary<string, int> cm;

	void OnButton()
	{
		PoolKey();
	}

	IEnumerator DelayLoad(string name) {
		// The scene loads at once, and the yield only ends the coroutine.
		SceneManager.LoadScene(name);
		yield return null;
	}


	private void PoolKey()
	{
		if (GlobleData.netMode == NetGameMode.Net) {
			SiteNumber();
			// The test is strictly greater, so gold equal to the value is not enough. A name
			// outside 0–8 leaves the previous siteNumber in place.
			if (GlobleData.userData.user_gold > (int)GlobleData.siteNumber) {
				StartCoroutine(DelayLoad(sceneName));
			}
			else {
				MenuScript.instance.BtnAddGoldEvent();
			}
		}
		else {
			StartCoroutine(DelayLoad(sceneName));
		}
	}

	void SiteNumber()
	{
		switch(this.gameObject.name) {
		case "0":
			GlobleData.siteNumber = GoldSite.Zreo;
			break;
		case "1":
			GlobleData.siteNumber = GoldSite.One;
			break;
		case "2":
			GlobleData.siteNumber = GoldSite.Two;
			break;
		case "3":
			GlobleData.siteNumber = GoldSite.Three;
			break;
		case "4":
			GlobleData.siteNumber = GoldSite.Four;
			break;
		case "5":
			GlobleData.siteNumber = GoldSite.Five;
			break;
		case "6":
			GlobleData.siteNumber = GoldSite.Six;
			break;
		case "7":
			GlobleData.siteNumber = GoldSite.Seven;
			break;
		case "8":
			GlobleData.siteNumber = GoldSite.Eight;
			break;
		}
	}
}
