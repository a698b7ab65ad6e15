/*
 * Red twin of bluecombos on the same shared combosShowTime; when both run, each one decrements
 * that counter every frame, and the drop below 0 plays ziti_xiaoshi_002 on redAnim.
 */
using UnityEngine;

public class redcombos : MonoBehaviour {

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
                GameManger.instance.redAnim.Play("ziti_xiaoshi_002");
            }
        }
    }
    //被动画调用
    public void RedClose()
    {
        GameManger.instance.redCombosObj.SetActive(false);
        GameManger.instance.combosShowTime = GameManger.instance.combosTime;
    }
}
