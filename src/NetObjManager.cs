/*
 * Routes th and tb transfer messages to synced objects. Objects register per camp and get back
 * their position in that camp's list; an incoming message picks the list by camp (0 red, any other
 * value blue) and the object by index, so both clients must register in the same order.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetObjManager : MonoBehaviour,IRecieveFromServer
{

    public static NetObjManager instance = null;
    void Awake()
    {
        instance = this;
    }

    //注册接口，NetSyncHandler的机制保证必须保证该对象为固定位置，sceneauto初始化时保证只在游戏开始前注册，
    //游戏结束后清除
    public int RegisterNetSync(INetSyncHandler ins, Camp camp)
    {
        if (camp == Camp.Red)
        {
            red.Add(ins);
            return red.Count - 1;
        }
        else
        {
            blue.Add(ins);
            return blue.Count - 1;
        }
    }

    //接收服务器网络同步函数
    void Start()
    {
        NetManager.instance.RegisterFromServer(this, "transfer");
    }
    void OnDestroy()
    {
        NetManager.instance.UnRegisterFromServer(this, "transfer");
    }
    public void OnRecieve(string funcbody)
    {
        TransferMessage message = LitJson.JsonMapper.ToObject<TransferMessage>(funcbody);
        // Other msgName values are ignored; an index beyond the list throws, which
        // NetManager.NetUpdate catches.
        if (message.msgName == "th")
        {
            if (message.camp == 0)
                red[message.index].OnSync("th", message);
            else
                blue[message.index].OnSync("th", message);
        }
        else if (message.msgName == "tb")
        {
            if (message.camp == 0)
                red[message.index].OnSync("tb", message);
            else
                blue[message.index].OnSync("tb", message);
        }
    }

    //可注册的资料
    List<INetSyncHandler> blue = new List<INetSyncHandler>();
    List<INetSyncHandler> red = new List<INetSyncHandler>();
}
