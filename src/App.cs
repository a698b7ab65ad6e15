/*
 * Runs the startup connection screen. Start closes any earlier socket, registers for "login_rsp"
 * replies and starts InitConnet. InitConnet opens the socket if the network is reachable and sends
 * a guest login built from values kept in PlayerPrefs. On "ok", OnRecieve stores the user data,
 * sets isConnet and heads to the Menu scene in online mode; any other reply shows the failure
 * panel. From that panel the player can retry through DelayReConnet or go to the menu offline, and
 * both exits unregister the reply handler before the scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using LitJson;
public class App : MonoBehaviour, IRecieveFromServer
{
    public float netWaitTime; //等待登陆的时间
    public GameObject conneting;
    public GameObject conneSuccess;
    public GameObject connetFail;
    public Button reConnet;
    public Button offLine;
    // Use this for initialization
    void Start()
    {
        // Runs before InitConnet opens the socket, just as DelayReConnet quits the socket before
        // each retry opens it again.
        NetManager.instance.SocketQuit();
        Time.timeScale = 1.0f;
        reConnet.onClick.AddListener(ReConnet);
        offLine.onClick.AddListener(EnterOffLine);
        ShowConnetUI();
        // Registered before InitConnet sends the login so the reply reaches OnRecieve;
        // DelayLoadScene removes this registration.
        NetManager.instance.RegisterFromServer(this, "login_rsp");
        StartCoroutine("InitConnet");
    }
    void IntoPlay()
    {
        SceneManager.LoadScene("NETwork_Select");
    }
    IEnumerator DelayOnLine()
    {
        yield return StartCoroutine(NetManager.instance.InitSocket());
        EnterOnLine();
    }
    /// <summary>
    /// Set only by a successful login reply; both timeout coroutines read it after their wait to
    /// decide whether to show the failure panel.
    /// </summary>
    bool isConnet;
    public void OnRecieve(string fd)
    {
        JsonData data = JsonMapper.ToObject(fd);
        if (data["err"].ToString() == "ok")
        {
            GlobleData.userData = GlobleData.GetUserData(fd);
            PlayerData.roleId = data["roleId"].ToString();
            // int.Parse throws if diamond or gold is not a whole number, so ShowSuccessUI and
            // isConnet are never reached and the later timeout check shows the failure panel.
            PlayerData.diamond = int.Parse(data["diamond"].ToString());
            PlayerData.gold = int.Parse(data["gold"].ToString());
            ShowSuccessUI();
            isConnet = true;
            // EnterOnLine hides all three panels at once, so the success panel shows only until
            // this call; the Menu scene then loads two seconds later.
            EnterOnLine();
        }
        else
        {
            ShowFailUI();
        }
    }
    void ReConnet()
    {
        StartCoroutine("DelayReConnet");
    }
    /// <summary>
    /// Retry: opens the socket again, as Start and InitConnet do (the first may never have opened),
    /// resends the login, then allows 5 seconds before showing failure.
    /// </summary>
    IEnumerator DelayReConnet()
    {
        ShowConnetUI();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowFailUI();
        }
        else
        {
            NetManager.instance.SocketQuit();
            yield return StartCoroutine(NetManager.instance.InitSocket());
            TouristsLanding();
        }
        yield return new WaitForSeconds(5.0f);
        if (!isConnet)
            ShowFailUI();
    }
    IEnumerator InitConnet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowFailUI();
        }
        else
        {
            yield return StartCoroutine(NetManager.instance.InitSocket());
            TouristsLanding();
        }
        // Gives OnRecieve 30 seconds to set isConnet; this check also runs after the unreachable
        // branch and after a failure reply, showing the same panel again.
        yield return new WaitForSeconds(30.0f);
        if (!isConnet)
            ShowFailUI();
    }
    public void TouristsLanding()
    {
        // The getters below create and store missing values on first use, so every later launch
        // sends the same openid and plat.
        JsonData date = new JsonData();
        date["openid"] = GetOpenId();
        date["token"] = GetToken();
        date["plat"] = GetPlat();
        NetManager.instance.SocketSend("login", date);
    }
    void EnterOnLine()
    {
        UnShowUI();
        GlobleData.isOffLineMode = false;
        StartCoroutine(DelayLoadScene("Menu"));
    }
    void EnterOffLine()
    {
        UnShowUI();
        GlobleData.isOffLineMode = true;
        StartCoroutine(DelayLoadScene("Menu"));
    }
    void UnShowUI()
    {
        conneting.SetActive(false);
        conneSuccess.SetActive(false);
        connetFail.SetActive(false);
    }
    void ShowConnetUI()
    {
        conneting.SetActive(true);
        conneSuccess.SetActive(false);
        connetFail.SetActive(false);
    }
    void ShowFailUI()
    {
        conneting.SetActive(false);
        conneSuccess.SetActive(false);
        connetFail.SetActive(true);
    }
    void ShowSuccessUI()
    {
        conneting.SetActive(false);
        conneSuccess.SetActive(true);
        connetFail.SetActive(false);
    }
    IEnumerator DelayLoadScene(string name)
    {
        // Unregistering before the 2-second wait keeps further login replies from reaching this
        // object while the scene change is pending.
        NetManager.instance.DeleteFromServer(this, "login_rsp");
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene(name);
    }
    string GetOpenId()
    {
        if (PlayerPrefs.GetString("openid") == string.Empty)
        {
            // The default GUID text has the form 8-4-4-4-12 hex digits, so 16 characters keep two
            // hyphens, e.g. "3f2a9c1e-7b4d-4a".
            PlayerPrefs.SetString("openid", System.Guid.NewGuid().ToString().Substring(0, 16));
        }
        return PlayerPrefs.GetString("openid");
    }
    string GetToken()
    {
        // Unless a token has been stored elsewhere, this stores and returns an empty string.
        if (PlayerPrefs.GetString("token", string.Empty) == string.Empty)
        {
            PlayerPrefs.SetString("token", string.Empty);
        }
        return PlayerPrefs.GetString("token");
    }
    string GetPlat()
    {
        if (PlayerPrefs.GetString("plat", string.Empty) == string.Empty)
        {
            // plat defaults to "guest" and is stored so later launches reuse it.
            PlayerPrefs.SetString("plat", "guest");
        }
        return PlayerPrefs.GetString("plat");
    }
}
