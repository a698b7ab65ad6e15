/*
 * Drives the main menu. Start registers for "role_rsp" replies, sends the role request, writes the
 * item flags to PlayerPrefs and fills the header from GlobleData.userData. It then uses the
 * first-launch flag and GlobleData.netMode to choose between the game and selection panels. The
 * buttons open popups, load the profile scene, replay the tutorial animation or start Facebook
 * binding. Update plays the offline dimming animation once when offline mode is set, and a role
 * reply with "ok" replaces GlobleData.userData.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SceneManagement;
using System.Collections;
public class MenuScript : MonoBehaviour, IRecieveFromServer
{
    public static MenuScript instance;//单例，用来供外部调用
    public Image exp;//经验条
    public Text dia;//钻石
    public Text gold;//金币
    public Text nicky;//昵称
    public Text lv;//等级
    public Image touxiang;//头像

    public GameObject selectPanel;//选择的界面

    public GameObject gamePanel;//游戏面板

    public AudioClip aud;//原本的背景音乐

    public Animator offLineModeAnim;//离线跳转

    public GameObject promptUi;//提示界面
    public GameObject facebookUi;//facebook界面
    bool isOffLine;

    public Button understand;//理解提示按钮
    public Button onceMore;//再看一次按钮
    public Button bindFacebook;//绑定
    public Button closeFacebook;//关闭界面

    public Animator promAnim;//提示手势的动画
    public Button btnMydata;//我的资料按钮
    public Button btnAddDiamonds;//增加钻石的按钮
    public Button btnAddGold;//增加金币的按钮

    public GameObject addDiamondsUi;//增加钻石的界面
    public GameObject addGoldUi;//增加金币的界面

    public Button btnMini;//迷你模式按钮
    public GameObject objMini;//迷你模式界面
    #region 开始
    // Use this for initialization
    void Start()
    {
        instance = this;
        // Registered before SendUserData so the role reply reaches OnRecieve; OnDestroy removes
        // the registration.
        NetManager.instance.RegisterFromServer(this, "role_rsp");
        SendUserData();
        InitBtn();

        // Runs on every menu load, so these flags are written again each time and Gold is set back
        // to 0.
        BuyAll();
        Time.timeScale = 1;
        StartCoroutine("MenuStart");

        ShowUserData();
        JudgeFirst();
    }
    //发送玩家数据的请求
    void SendUserData()
    {
        // Nullc has no members, so LitJson serializes the request body as an empty object, "{}".
        Nullc date = new Nullc();
        NetManager.instance.SocketSend("role", LitJson.JsonMapper.ToJson(date));
    }
    public void OnDestroy()
    {
        NetManager.instance.DeleteFromServer(this, "role_rsp");
    }
    //打开选择角色的页面
    public void OpenSelect()
    {
        // In offline mode this does nothing, including when JudgeFirst calls it with netMode set
        // to Net.
        if (GlobleData.isOffLineMode)
            return;
        selectPanel.SetActive(true);
        gamePanel.SetActive(false);
        // The online mode is remembered so JudgeFirst reopens selection the next time the menu loads.
        GlobleData.netMode = NetGameMode.Net;
    }
    //关闭选择角色的页面
    public void CloseSelect()
    {
        // Resets GlobleData before showing the game panel; JudgeFirst calls this on every load
        // where netMode is 0.
        GlobleData.InitData();
        selectPanel.SetActive(false);
        gamePanel.SetActive(true);
    }
    //进入菜单界面启动协程
    IEnumerator MenuStart()
    {
        // Waits 1.5 seconds before switching to the menu music; an exception, such as a null
        // AudioManager.Instance, is swallowed and the music is left as it was.
        yield return new WaitForSeconds(1.5f);
        try
        {
            AudioManager.Instance.MenuBGM();
        }
        catch { }
    }

    //购买所有的道具
    void BuyAll()
    {
        PlayerPrefs.SetInt("Gold", 0);
        PlayerPrefs.SetInt("C", 1);
        PlayerPrefs.SetInt("D", 1);
        PlayerPrefs.SetInt("E", 1);
        PlayerPrefs.SetInt("F", 1);
        PlayerPrefs.SetInt("ball0", 1);
        PlayerPrefs.SetInt("ball1", 1);
        PlayerPrefs.SetInt("ball2", 1);
        PlayerPrefs.SetInt("ball3", 1);
        PlayerPrefs.SetInt("ball4", 1);
        PlayerPrefs.SetInt("ball5", 1);
        PlayerPrefs.SetInt("ball6", 1);
        PlayerPrefs.SetInt("ball7", 1);
    }

    //显示玩家数据
    void ShowUserData()
    {
        // The empty-string prefix turns each value into its text form.
        nicky.text = "" + GlobleData.userData.user_nickyName;
        dia.text = "" + GlobleData.userData.user_diamond;
        gold.text = "" + GlobleData.userData.user_gold;
        lv.text = "" + GlobleData.userData.user_level;
        // With zero experience the bar keeps the fill set in the scene; the float cast avoids
        // integer division, so 30 of 120 gives 0.25 rather than 0.
        if (GlobleData.userData.user_exp != 0)
        {
            exp.fillAmount = (float)GlobleData.userData.user_exp / GlobleData.userData.user_level_exp;
        }
    }

    void Update()
    {
        //检测是否为离线模式
        if (GlobleData.isOffLineMode)
        {
            // isOffLine makes the dimming animation start only on the first frame that offline
            // mode is seen, instead of restarting every frame.
            if (!isOffLine)
            {
                offLineModeAnim.Play("UI_huise_bianan");
                isOffLine = true;
            }
        }
    }

    /// <summary>
    /// 判断是不是第一次登陆
    /// </summary>
    void JudgeFirst()
    {
        // Only the presence of FirstGame is checked, so the tutorial prompt appears on the first
        // menu load and never again.
        if (!PlayerPrefs.HasKey("FirstGame"))
        {
            promptUi.SetActive(true);
            PlayerPrefs.SetInt("FirstGame", 1);
        }
        // netMode 0 shows the game panel and Net shows selection; other values leave both panels as
        // they are.
        switch (GlobleData.netMode)
        {
            case 0:
                CloseSelect();
                break;
            case NetGameMode.Net:
                OpenSelect();
                break;
            default:
                break;
        }
    }

    void InitBtn()
    {
        understand.onClick.AddListener(BtnUnderstandEvent);
        onceMore.onClick.AddListener(BtnOnceMoreEvent);
        bindFacebook.onClick.AddListener(BtnBindFacebookEvent);
        closeFacebook.onClick.AddListener(BtnCloseFacebookEvent);
        btnMydata.onClick.AddListener(BtnMyDataEvent);
        btnAddDiamonds.onClick.AddListener(BtnAddDiamondsEvent);
        btnAddGold.onClick.AddListener(BtnAddGoldEvent);
        btnMini.onClick.AddListener(BtnMiniEvent);
    }
    public void BtnMiniEvent()
    {
        objMini.SetActive(true);
    }

    /// <summary>
    /// 跳转到我的资料
    /// </summary>
    public void BtnMyDataEvent()
    {
        SceneManager.LoadScene("Network_ziji");
    }

    /// <summary>
    /// 点击打开钻石弹窗
    /// </summary>
    public void BtnAddDiamondsEvent()
    {
        addDiamondsUi.SetActive(true);

    }

    /// <summary>
    /// 点击打开金币弹窗
    /// </summary>
    public void BtnAddGoldEvent()
    {
        addGoldUi.SetActive(true);
    }


    /// <summary>
    /// 理解按钮的事件
    /// </summary>
    void BtnUnderstandEvent()
    {
        promptUi.SetActive(false);
    }

    /// <summary>
    /// 再看一次按钮的事件
    /// </summary>
    void BtnOnceMoreEvent()
    {
        if (promAnim != null)
        {
            // normalizedTime of 1 or more means the prompt animation has played through once; only
            // then is it restarted from time 0 on layer 0, so taps during playback are ignored.
            if (promAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                promAnim.Play("caozuotishi_donghua", 0, 0);
            }
        }
    }

    /// <summary>
    /// 绑定facebook
    /// </summary>
    void BtnBindFacebookEvent()
    {
        FacebookManager.instance.FBInit();
    }

    void BtnCloseFacebookEvent()
    {
        facebookUi.SetActive(false);
    }

    public void OnRecieve(string funcbody)
    {
        Debug.Log("???" + funcbody);
        JsonData data = JsonMapper.ToObject(funcbody);
        // Exceptions from the "err" lookup or from GetUpdateUserData are swallowed, and userData
        // then keeps its previous value.
        try
        {
            Debug.Log("信息" + data["err"].ToString());
            if (data["err"].ToString() == "ok")
            {
                GlobleData.userData = GlobleData.GetUpdateUserData(funcbody);
            }
            else
            {
                Debug.LogError("失败");
            }
        }
        catch { }
    }
    #endregion
}

/// <summary>
/// Used by SendUserData as an empty request body.
/// </summary>
public class Nullc
{
}
