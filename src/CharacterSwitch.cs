/*
 * Shows the portrait object for the character chosen for one camp: on Start it reads the blue or
 * red selection from GlobleData and activates the matching one of six assigned GameObjects. It
 * only activates and never deactivates the others, so they need to start inactive in the scene.
 */
using UnityEngine;

public class CharacterSwitch : MonoBehaviour {
	public Camp camp;
	public GameObject Natural;
	public GameObject Yandere;
	public GameObject Tsundere;
	public GameObject Scheming;
	public GameObject Reticene;
	public GameObject Sister;

	// Use this for initialization
	void Start () {
		// Any camp other than Blue reads the red selection, and a value matching no case activates
		// nothing.
		if (camp == Camp.Blue) {
			switch(GlobleData.blueCharacter) {
			case Character.Natural:
				Natural.SetActive(true);
				break;
			case Character.Yandere:
				Yandere.SetActive(true);
				break;
			case Character.Tsundere:
				Tsundere.SetActive(true);
				break;
			case Character.Scheming:
				Scheming.SetActive(true);
				break;
			case Character.Reticence:
				Reticene.SetActive(true);
				break;
			case Character.Sister:
				Sister.SetActive(true);
				break;
			default:
				break;
			}
		}
		else {
			switch(GlobleData.redCharacter) {
			case Character.Natural:
				Natural.SetActive(true);
				break;
			case Character.Yandere:
				Yandere.SetActive(true);
				break;
			case Character.Tsundere:
				Tsundere.SetActive(true);
				break;
			case Character.Scheming:
				Scheming.SetActive(true);
				break;
			case Character.Reticence:
				Reticene.SetActive(true);
				break;
			case Character.Sister:
				Sister.SetActive(true);
				break;
			default:
				break;
			}
		}
	}
}
