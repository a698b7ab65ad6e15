/*
 * Fetches the player's profile. Start registers for "role_rsp" and sends an empty "role" request,
 * and OnDestroy unregisters. An "ok" reply copies each field into PlayerData and then refreshes
 * the MyInfoUI on the same object.
 */
using UnityEngine;
using LitJson;

public class RequestInfo : MonoBehaviour,IRecieveFromServer
{
    // Use this for initialization
    void Start()
    {
        NetManager.instance.RegisterFromServer(this, "role_rsp");
        Request();
    }
    void OnDestroy()
    {
        NetManager.instance.UnRegisterFromServer(this, "role_rsp");
    }
    public void Request()
    {
        JsonData data = new JsonData();
        NetManager.instance.SocketSend("role", data);
        
    }
    public void OnRecieve(string funcbody)
    {
        // Numeric fields go through int.Parse on their text, so a missing key or a non-numeric
        // value throws before the later fields and the UI refresh.
        JsonData data = JsonMapper.ToObject(funcbody);
        if (data["err"].ToString() == "ok")
        {
            //获取用户Id
           PlayerData.gold = int.Parse(data["gold"].ToString());
            PlayerData.roleId = data["roleId"].ToString();
            PlayerData.sex = int.Parse(data["sex"].ToString());

            //获取战斗次数
            PlayerData.battleCount = int.Parse(data["battleCount"].ToString());
            PlayerData.maxScore = int.Parse(data["maxScore"].ToString());

            //获取roomSvrId
            PlayerData.roomSvrId = data["roomSvrId"].ToString();

            PlayerData.winCount = int.Parse(data["winCount"].ToString());
            PlayerData.nickyName = data["nickyName"].ToString();

            PlayerData.roomId = data["roomId"].ToString();
            PlayerData.maxRound = int.Parse(data["maxRound"].ToString());

            PlayerData.gem = int.Parse(data["gem"].ToString());

            // ToJson keeps this field in its raw JSON form instead of converting it to a string
            // value.
            PlayerData.goldPerWeek = data["goldPerWeek"].ToJson();

            GetComponent<MyInfoUI>().SetMyInfo();
        }
    }
}
