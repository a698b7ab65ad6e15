/*
 * Relays a timeout call to the Ready method of the shared NetSelect instance.
 */
using UnityEngine;

public class TimeEvent : MonoBehaviour {

    /// <summary>
    /// 等待时间过了的调用方法
    /// </summary>
    public void TimeOutEvent()
    {
        NetSelect.instance.Ready();
    }
}
