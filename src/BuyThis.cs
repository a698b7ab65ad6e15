using UnityEngine;

/// <summary>
/// Holds a price; OnBuy is empty and is never hooked up here.
/// </summary>
public class BuyThis : MonoBehaviour {
    
    public int Price;
	// Use this for initialization
	void Start () {
	
	}
	
	//购买
    void OnBuy()
    {

    }

}
