/*
 * Registers for "rank_rsp" at Start; Request sends a "rank" message with a null body, and replies
 * arrive in OnRecieve.
 */
using UnityEngine;
using LitJson;

public class RequestRank : MonoBehaviour,IRecieveFromServer
{

    private RankUI ri;
    // Use this for initialization
    void Start()
    {
        ri = GetComponent<RankUI>();
        NetManager.instance.RegisterFromServer(this, "rank_rsp");
    }
    public void Request()
    {
        NetManager.instance.SocketSend("rank", (string)null);
    }
    public void OnRecieve(string funcbody)
    {

    }
}
