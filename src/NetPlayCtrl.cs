/*
 * Keeps the round sequence in step between host and guest. On the host, the four GameManger round
 * events each send a roundctrl transfer carrying a code; on the other client OnRecieve turns that
 * code into GameManger calls. Codes sent: RedBullet 3, BlueBullet 0, RedBlock 1, BlueBlock 2.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class NetPlayCtrl : MonoBehaviour, IRecieveFromServer {

    MapManager mm;
    InputManager im;
    // Use this for initialization
    void Start () {
        if(GlobleData.isHost)
        {
            GameManger.instance.RedBulletEvent += RedBullet;
            GameManger.instance.BlueBulletEvent += BlueBullet;
            GameManger.instance.RedBlockEvent += RedBlock;
            GameManger.instance.BlueBlockEvent += BlueBlock;
        }
        else
        {
            NetManager.instance.RegisterFromServer(this, "transfer");
        }

        mm = GetComponent<MapManager>();
        im = GetComponent<InputManager>();
    }

    void OnDestroy()
    {
        // On the host this listener was never registered, so the call removes nothing or only
        // logs.
        NetManager.instance.UnRegisterFromServer(this, "transfer");
    }

    public void OnRecieve(string funcbody)
    {
        try
        {
            TransferMessage tm = LitJson.JsonMapper.ToObject<TransferMessage>(funcbody);
            if (tm.msgName == "roundctrl")
            {
                StartCoroutine(RoundCtrl(tm.index));
            }
        }
        catch{}
    }

    /// <summary>
    /// Codes 3 and 0 first wait, one frame at a time, until GameManger.roundOver is true, then end
    /// one side's round and start the other's input round through SendMessage, which calls the
    /// named method on GameManger's GameObject. Codes 1 and 2 act at once; 4 and unknown codes
    /// reach only the final call.
    /// </summary>
    IEnumerator RoundCtrl(int index)
    {
        switch(index)
        {
            case 3:
                while(GameManger.instance.roundOver == false)
                {
                    yield return 0;
                }
                GameManger.instance.SendMessage("ExitRedRoundFromNet");
                GameManger.instance.SendMessage("BlueInputRoundFromNet");
                break;

            case 0:
                while (GameManger.instance.roundOver == false)
                {
                    yield return 0;
                }
                GameManger.instance.SendMessage("ExitBlueRoundFromNet");
                GameManger.instance.SendMessage("RedInputRoundFromNet");
                break;

            case 1:
                GameManger.instance.SendMessage("BlueBlockRoundFromNet");
                break;
            case 2:
                GameManger.instance.SendMessage("RedBlockRoundFromNet");
                break;
            case 4:


                break;
        }
        // Every code ends the little round, after any wait above.
        GameManger.instance.OverLittleRoundFromNet();
    }

    private void RedBullet()
    {
        TransferMessage t = new TransferMessage();
        t.msgName = "roundctrl";
        t.index = 3;
        NetManager.instance.SocketSend("transfer", LitJson.JsonMapper.ToJson(t));
    }

    private void BlueBullet()
    {
        TransferMessage t = new TransferMessage();
        t.msgName = "roundctrl";
        t.index = 0;
        NetManager.instance.SocketSend("transfer", LitJson.JsonMapper.ToJson(t));
    }

    private void RedBlock()
    {
        TransferMessage t = new TransferMessage();
        t.msgName = "roundctrl";
        t.index = 1;
        NetManager.instance.SocketSend("transfer", LitJson.JsonMapper.ToJson(t));
    }

    private void BlueBlock()
    {
        TransferMessage t = new TransferMessage();
        t.msgName = "roundctrl";
        t.index = 2;
        NetManager.instance.SocketSend("transfer", LitJson.JsonMapper.ToJson(t));
    }

}
