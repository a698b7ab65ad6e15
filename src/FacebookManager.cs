/*
 * Bridges Facebook sign-in to the game server. Start registers this object for
 * "facebook_login_rsp" replies and initialises the SDK. Login asks for read permissions, and
 * AuthCallback forwards the user id and token as a "facebook_login" message. When the server's
 * reply carries "ok", OnRecieve stores the nickname and credentials and loads the network menu one
 * second later. Share, AppInvite and the Graph calls use the same init check and then log or read
 * the raw results.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine.SceneManagement;


public class FacebookManager : MonoBehaviour,IRecieveFromServer {

	// Use this for initialization
	void Start () {
        NetManager.instance.RegisterFromServer(this, "facebook_login_rsp");
        FBInit();
	}
	void Awake(){
		// The static instance is set in Awake so that the Start methods of other scripts, which
		// run after Awake, can reach it.
		instance = this;
	}
	public static FacebookManager instance = null;
	private FacebookManager(){

	}
    public string shareLink;
    public string imageLink;

    public void FBInit()
    {
        if (!FB.IsInitialized)
        {

            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }

    }
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
    /// <summary>
    /// Passed to FB.Init as the hide callback: it freezes game time with timeScale 0 while the SDK
    /// covers the game and restores 1 when the game is shown again.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    public void Login()
    {
        if (!FB.IsInitialized)
        {
            FBInit();
        }
        var perms = new List<string> { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }
    private void AuthCallback(ILoginResult result)
    {
        // Checks the SDK's login state rather than the result object, so a cancelled or failed
        // login sends nothing.
        if (FB.IsLoggedIn)
        {
            var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            string id = aToken.UserId;
            string token = aToken.TokenString;
            JsonData data = new JsonData();
            data["openid"] = id;
            data["token"] = token;
            data["plat"] = "facebook";
            NetManager.instance.SocketSend("facebook_login", data);
        }
    }

    //分享
    public void Share()
    {
        if (!FB.IsInitialized)
        {
            FBInit();
        }
        // Empty strings go in for the title and description and null for the photo, so only
        // shareLink is shared.
        FB.ShareLink(new Uri(shareLink), string.Empty, string.Empty, null, ShareCallback);
    }
    private void ShareCallback(IShareResult result)
    {
        // A cancelled share also lands in this error branch, where result.Error may be empty.
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!String.IsNullOrEmpty(result.PostId))
        {
            // Print post identifier of the shared content
            Debug.Log(result.PostId);
        }
        else
        {
            Debug.Log("ShareLink success!");
        }
    }

    //App Invite
    public void AppInvite()
    {
        if (!FB.IsInitialized)
        {
            FBInit();
        }
        FB.Mobile.AppInvite(new Uri(shareLink), new Uri(imageLink), AppInviteCallback);
    }
    private void AppInviteCallback(IAppInviteResult result)
    {
        Debug.Log(result.RawResult);
    }

    //获取所有好友
    public void GetFriend()
    {
        if (!FB.IsInitialized)
        {
            FBInit();
        }
        FB.API("me/friends", Facebook.Unity.HttpMethod.GET,
               GetFriendCallBack);
    }
    private void GetFriendCallBack(IGraphResult result)
    {
        string aResult = result.RawResult;
    }

    //获取个人信息
    public void GetMyInfo()
    {
        if (!FB.IsInitialized)
        {
            FBInit();
        }
        FB.API("me?fields=id,name,picture", Facebook.Unity.HttpMethod.GET,
               GetMyInfoCallBack);
    }
    private void GetMyInfoCallBack(IGraphResult result)
    {
        string aResult = result.RawResult;
    }

    /// <summary>
    /// 接受服务器的返回
    /// </summary>
    /// <param name="fd"></param>
    public void OnRecieve(string fd)
    {
        // Expects a JSON object with err, nickyname, openId, token and plat; any other err value
        // leaves the saved state and the scene unchanged.
        JsonData data = JsonMapper.ToObject(fd);
        if (data["err"].ToString() == "ok")
        {
            
            GlobleData.userData.user_nickyName = data["nickyname"].ToString();
            PlayerPrefs.SetString("openid", data["openId"].ToString());
            PlayerPrefs.SetString("token", data["token"].ToString());
            PlayerPrefs.SetString("plat", data["plat"].ToString());
            StartCoroutine(DelayLoadScene("Network_menu"));
        }
    }

    /// <summary>
    /// 延迟加载场景
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    IEnumerator DelayLoadScene(string name)
    {
        // Waits one second of scaled time before switching scenes, so the wait stalls while
        // timeScale is 0.
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(name);
    }
}
