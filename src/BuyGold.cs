using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Purchase handler that currently has no effect.
/// </summary>
public class BuyGold : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(OnBuy);
	}
	
	//购买
    void OnBuy()
    {
    }
}
