/*
 * Waits for the server's enter_room_rsp reply, shows both role ids and uses the reply's random
 * number to decide whether this client hosts.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 输入房间名进入房间
/// </summary>
public class EnterRoomSetting : MonoBehaviour, IRecieveFromServer {

    public Text aID;

    public Text bID;

    public void OnRecieve (string fd) {

        LitJson.JsonData com = LitJson.JsonMapper.ToObject (fd);
        // ToJson serializes the value, so a string id is shown with its JSON quotes.
        string _A_roleId = com["a_id"].ToJson ();
        string _B_roleId = com["b_id"].ToJson ();
        int number = (int) com["random_number"];

        /*************用于随机页面显示****************/
        aID.text = _A_roleId;
        bID.text = _B_roleId;
        /********************************/

        if (number == 0) {
            GlobleData.isHost = true;
        } else {
            GlobleData.isHost = false;
        }

    }

    /**
     * 输入房间名进入房间红蓝分配
     */
    void Start () {
        NetManager.instance.RegisterFromServer (this, "enter_room_rsp");
    }
}
