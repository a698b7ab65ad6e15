/*
 * Sends the end of a touch to the other side as a transfer message named Exit that carries the
 * touch vector.
 */
using UnityEngine;
using LitJson;

public class NetInputSender : MonoBehaviour {

    JsonData jd = new JsonData();
    public void SendTouch(Vector2 vec)
    {
        SendStayInput(vec);
    }

    //触摸结束发射网络客户端
    public void SendUp(Vector2 vec)
    {
        SendExitInput(vec);
    }

    void SendStayInput(Vector2 point)
    {

    }

    void SendExitInput(Vector2 vec)
    {
        TransferMessage tm = new TransferMessage();
        tm.msgName = "Exit";
		tm.x = vec.x;
		tm.y = vec.y;
		NetManager.instance.SocketSend("transfer", JsonMapper.ToJson(tm) );
    }
}
