/*
 * Drives the online game-over screen. Start registers for report_rsp, plays the result clip for
 * GlobleData.winCamp, wires the two buttons, sends the match result through Match and fills the
 * labels from GlobleData. The report_rsp reply reaches OnRecieve on the main thread and replaces
 * GlobleData.userData. ReduceBlue animates the blue gold label starting from the number
 * ShowUserData wrote, so ShowUserData must run first, which Start ensures. OnDestroy sends
 * quit_room_req and then drops the report_rsp registration.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using System.Collections;

public class NetGameOver : MonoBehaviour ,IRecieveFromServer{

    /// <summary>
    /// Set in Start and overwritten by each new instance; NetGameOverAnim reaches this component
    /// through it, so it is only usable after Start has run.
    /// </summary>
    public static NetGameOver instance;

    public Animator gameOverAnim;

    public Button btnRtHome;
    public Button btnOnceMore;
    public Text reduceRedGold;
    public Text reduceBlueGold;

    public Text redName;
    public Text BlueName;


    public Text blueGold;
    public Text blueDiamonds;
    public Text blueRdGold;

    // Use this for initialization
    void Start () {
        instance = this;
        NetManager.instance.RegisterFromServer(this, "report_rsp");
        
        switch (GlobleData.winCamp)
        {
            case Camp.Red:
                gameOverAnim.Play("win_blue");
                break;
            case Camp.Blue:
                gameOverAnim.Play("win_red");
                break;
        }
        btnRtHome.onClick.AddListener(BtnRtHomeEvent);
        btnOnceMore.onClick.AddListener(BtnOnceMoreEvent);
        Match();
        ShowUserData();
    }

    void OnDestroy()
    {
        MatchExit();
        // DeleteFromServer reads the dictionary entry directly, which works because Start
        // registered report_rsp.
        NetManager.instance.DeleteFromServer(this, "report_rsp");
    }

    #region button function

    public void BtnRtHomeEvent()
    {
        SceneManager.LoadScene("Menu");
    }

    public void BtnOnceMoreEvent()
    {
        SceneManager.LoadScene("Network_connect");
    }

    public void MatchExit()
    {
        GameExit t = new GameExit();
        t.roleId = GlobleData.userData.user_roleId;
        // ToJson returns a string, so this goes through the string overload of SocketSend, which
        // does not check isInit.
        NetManager.instance.SocketSend("quit_room_req", JsonMapper.ToJson(t));
    }

    #endregion

    #region ui event

    public void ShowUserData()
    {
        reduceRedGold.text = string.Empty + GlobleData.onlineGame.maxGold;
        reduceBlueGold.text = string.Empty + GlobleData.onlineGame.maxGold;

        if (GlobleData.winCamp == Camp.Red)
        {
            // The reward label gets a value only when winCamp is Red: twice maxGold, e.g. maxGold
            // 500 shows +1000.
            blueRdGold.text = "+" + GlobleData.onlineGame.maxGold * 2;
        }

        redName.text = string.Empty + GlobleData.onlineGame.redData.user_nickyname;
        BlueName.text = string.Empty + GlobleData.onlineGame.blueData.user_nickyname;
        blueGold.text = string.Empty + GlobleData.userData.user_gold;
        blueDiamonds.text = string.Empty + GlobleData.userData.user_diamond;
    }

    public void ReduceBlue()
    {
        if (GlobleData.winCamp == Camp.Red)
        StartCoroutine(ReduceBlueSuccess());
        else
        StartCoroutine(ReduceBlueFail());
    }

    #endregion

    #region corotine

    /// <summary>
    /// Counts the label up from its current number to gold plus twice maxGold, one step per frame.
    /// The step is maxGold / 500 * 10 in integer division: maxGold 1000 gives 20, so 3000 climbs to
    /// 5000 in 101 frames. int.Parse needs the label to hold the plain integer ShowUserData left
    /// there.
    /// </summary>
    IEnumerator ReduceBlueSuccess()
    {
        int gold = int.Parse(blueGold.text);
        int reduceGold = gold + GlobleData.onlineGame.maxGold * 2;
        int number = GlobleData.onlineGame.maxGold / 500 * 10;

        for (int i = gold; i <= reduceGold; i += number )
        {
            blueGold.text = string.Empty + i;
            yield return null;
        }
        blueRdGold.gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Same per-frame count, downward by maxGold: with maxGold 1000, 3000 steps by 20 to 2000.
    /// </summary>
    IEnumerator ReduceBlueFail()
    {
        int gold = int.Parse(blueGold.text);
        int reduceGold = gold - GlobleData.onlineGame.maxGold;
        int number = GlobleData.onlineGame.maxGold / 500 * 10;

        for (int i = gold; i >= reduceGold; i -= number)
        {
            blueGold.text = string.Empty + i;
            yield return null;
        }
        blueRdGold.gameObject.SetActive(false);
        yield return null;
    }
    #endregion

    #region network
    public void OnRecieve(string funcbody)
    {
        Debug.LogError("???"+funcbody);
        // This parse is outside the try, so malformed JSON propagates to NetManager.NetUpdate,
        // which catches it; failures inside the try are swallowed.
        JsonData j = JsonMapper.ToObject(funcbody);
        try
        {
            Debug.Log("结算信息" + j["err"].ToString());
            if (j["err"].ToString() == "ok")
            {
                GlobleData.userData = GlobleData.GetUserData(funcbody);
            }
            else
            {
                Debug.LogError("失败");
            }
        }
        catch{ }
    }
    #endregion

    #region match message

    void Match()
    {
        // Ids are chosen by winCamp: with Blue, redData becomes winner and blueData loser,
        // otherwise the reverse. The reply comes back as report_rsp.
        GameOverMessage t = new GameOverMessage();
        if (GlobleData.winCamp == Camp.Blue)
        {
            t.winner_Id = GlobleData.onlineGame.redData.user_roleId;
            t.loser_Id = GlobleData.onlineGame.blueData.user_roleId;
        }
        else
        {
            t.loser_Id = GlobleData.onlineGame.redData.user_roleId;
            t.winner_Id = GlobleData.onlineGame.blueData.user_roleId;
        }
        NetManager.instance.SocketSend("report_req", JsonMapper.ToJson(t));
    }

    public int ReLoserId()
    {
        // Returns the role id of the side Match reports as loser.
        return GlobleData.winCamp == Camp.Blue ? GlobleData.onlineGame.blueData.user_roleId : GlobleData.onlineGame.redData.user_roleId;
    }

    #endregion

}
