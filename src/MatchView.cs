/*
 * Drives the online matchmaking screen: on Start it shows the map sprite, registers for match_rsp
 * and sends a match request with the chosen site number. An ok reply stores the game data, assigns
 * the red and blue ids and the host status, then shows success for a second and loads
 * NETwork_Select. A fail reply shows the retry panel, from which ReMatch sends the request again.
 * Cancel notifies the server and returns to Menu, and OnDestroy drops the registration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SceneManagement;
public class MatchView : MonoBehaviour, IRecieveFromServer {
    /// <summary>
    /// 匹配取消按钮，匹配中
    /// </summary>
    public Button cancel;
    public GameObject matching;
    public GameObject matchSuccess;
    public GameObject matchFail;
    public Button reMatch;
    public SpriteRenderer sp;
    void Start () {
        sp.sprite = GlobleData.GetGameMap ();

        reMatch.onClick.AddListener (ReMatch);
        cancel.onClick.AddListener (Cancel);

        NetManager.instance.RegisterFromServer (this, "match_rsp");
        Match ();
    }

    public void OnRecieve (string funcbody) {
        JsonData jd = LitJson.JsonMapper.ToObject (funcbody);
        try {
            Debug.Log (jd["err"].ToString ());
            if (jd["err"].ToString () == "ok") {
                GlobleData.onlineGame = GlobleData.GetOnlineGameData (funcbody);
                string _A_roleId = jd["roleA"]["roleId"].ToString ();
                string _B_roleId = jd["roleB"]["roleId"].ToString ();
                // Whichever slot, A or B, holds this player's id, this player ends up blue and the
                // opponent red.
                if (PlayerData.roleId.Equals (_A_roleId)) {
                    PlayerData.redId = _B_roleId;
                    PlayerData.blueId = _A_roleId;
                } else if (PlayerData.roleId.Equals (_B_roleId)) {
                    PlayerData.redId = _A_roleId;
                    PlayerData.blueId = _B_roleId;
                } else {
                    Debug.LogError ("异常：！！！对战双发不存在本方id！");
                }

                // Both clients compare the same random_number. The named player becomes host with
                // Blue first, and the other client sees Red first, which is that same player, so
                // both agree on who moves first.
                string random = jd["random_number"].ToString ();
                if (random == PlayerData.roleId) {
                    GlobleData.isHost = true;
                    GlobleData.firstCamp = Camp.Blue;
                } else {
                    GlobleData.isHost = false;
                    GlobleData.firstCamp = Camp.Red;
                }
                StartCoroutine (MatchSuccess ());
            }

            // Any err value other than ok, faild or fail does nothing, and a missing key is
            // swallowed by the empty catch.
            if (jd["err"].ToString () == "faild" || jd["err"].ToString () == "fail") {
                Debug.Log ("失败啦");
                MatchFail ();
            }

        } catch { }
    }

    void Match () {
        matching.SetActive (true);
        JsonData sendData = new JsonData ();
        Debug.Log ("当前场次" + (int) GlobleData.siteNumber);
        // The site number enum is sent as an int under the gold key.
        sendData["gold"] = (int) GlobleData.siteNumber;
        NetManager.instance.SocketSend ("match", sendData);
    }

    void ReMatch () {
        cancel.gameObject.SetActive (true);
        matchFail.SetActive (false);
        matchSuccess.SetActive (false);
        Match ();
    }

    void MatchFail () {
        matching.SetActive (false);
        matchSuccess.SetActive (false);
        matchFail.SetActive (true);
        cancel.gameObject.SetActive (true);
    }

    private void Cancel () {
        JsonData sendData = new JsonData ();
        sendData["roleld"] = GlobleData.userData.user_roleId;
        NetManager.instance.SocketSend ("match_cancel", sendData);
        // Menu is loaded right away without waiting for any reply to the cancel.
        SceneManager.LoadScene ("Menu");
    }

    private void OnDestroy () {
        NetManager.instance.DeleteFromServer (this, "match_rsp");
    }

    private IEnumerator MatchSuccess () {
        matchFail.SetActive (false);
        matching.SetActive (false);
        cancel.gameObject.SetActive (false);
        matchSuccess.SetActive (true);
        yield return new WaitForSeconds (1f);
        SceneManager.LoadScene ("NETwork_Select");
    }
}
