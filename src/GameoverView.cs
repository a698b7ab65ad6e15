using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// When shown, sends a report with this player's id as winner if red's base was reached (blue won) and as loser otherwise.
/// </summary>
public class GameoverView : MonoBehaviour {
    void Start () {
        //发胜者,败者
        if (GlobleData.winCamp == Camp.Red) {
            JsonData sendData = new JsonData ();
            // int.Parse throws if PlayerData.roleId is not numeric, and then nothing is sent.
            sendData["winner"] = int.Parse (PlayerData.roleId);
            NetManager.instance.SocketSend ("report", sendData);
        } else {
            JsonData sendData = new JsonData ();
            sendData["loser"] = int.Parse (PlayerData.roleId);
            NetManager.instance.SocketSend ("report", sendData);
        }
    }
}
