/*
 * Shows the hurry indicator unless input is mouse-driven, and runs the cannon's close coroutine on
 * this component.
 */
using UnityEngine;
using LitJson;

public class NetRoundTime : MonoBehaviour {

    public Cannon cannon;

    public void OpenHurry()
    {
        if(InputManager.instance.isMouse == false)
        {
            GameManger.instance.hurryObj.SetActive(true);
        }
    }

    public void SwitchRole()
    {
        StartCoroutine(cannon.CloseCannon());
    }
}
