/*
 * Counts down GameManger's shared combosShowTime each frame and plays the blue fade animation once
 * it drops below 0; BlueClose then hides the blue combo object and refills the timer from
 * combosTime.
 */
using UnityEngine;

public class bluecombos : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (GameManger.instance.combosShowTime > 0)
        {
            GameManger.instance.combosShowTime -= Time.deltaTime;
            if (GameManger.instance.combosShowTime < 0)
            {
                GameManger.instance.blueAnim.Play("END_ziti_xiaoshi_001");
            }
        }
    }

    //被动画调用
    public void BlueClose()
    {
        GameManger.instance.blueCombosObj.SetActive(false);
        GameManger.instance.combosShowTime = GameManger.instance.combosTime;
    }
}
