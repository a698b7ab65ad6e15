/*
 * Keeps a button greyed and disabled from Start until Show is first called, which turns it white
 * and clickable; later Show calls change nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class PromptBtn : MonoBehaviour {
    public GameObject button;
	// Use this for initialization
	void Start () {
        button.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        button.GetComponent<Button>().enabled = false;
    }
	
    public void Show()
    {
        if (!button.GetComponent<Button>().enabled)
        {
            button.GetComponent<Image>().color = Color.white;
            button.GetComponent<Button>().enabled = true;
        }
    }
}
