/*
 * Runs the two-player character select before an online match. The local player is the blue side:
 * its arrow and ready buttons update the blue panel and send select_transfer actions, while
 * actions received from the server move the red panel the same way. When both sides are ready,
 * EnterPlay stores both choices in GlobleData and plays the entry sequence; a 12-second countdown
 * returns to Menu if either side is still not ready.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
using LitJson;

public class NetSelect : MonoBehaviour , IRecieveFromServer{

    public static NetSelect instance = null;

    public RotateSelf rs;

    public Animator enterAnima;
    public Sprite hasReady;

    public Transform faceSliderRed;
    public Transform faceSliderBlue;
    

    public Button ready;
    public Button blueRight;
    public Button blueLeft;
    public GameObject redFirst;
    public GameObject blueFirst;
    public GameObject redReadyChange;
    public GameObject blueReadyChange;


    int CharacterIndex;

    /// <summary>
    /// Static, so it survives scene loads; Countdown sets it true when the local player never
    /// readied.
    /// </summary>
    public static bool isLeave;
    bool isReady;
    bool redIsReady;

    public Animator blueReadAnim;
    public GameObject blueReadDiamonds;
    

    public Animator redReadAnim;


    public Text blueRoleText;
    public Image blueRoleImage;
    
    public Text redRoleText;
    public Image redRoleImage;

    int currentBlueRole;
    int currentRedRole;

    public Text redName;
    public Text redflyReduceGold;
    public Text blueName;
    public Text blueGold;
    public Text blueDiamond;
    public Text blueReduceGold;
    public Text blueflyReduceGold;

    public Animator redClock;
    public Animator blueClock;

    /// <summary>
    /// Seconds left, decremented once per second by Countdown.
    /// </summary>
    private int time = 12;
    private WaitForSeconds wait = new WaitForSeconds(1);

    private List<Sprite> roleFace = new List<Sprite>();
    private List<string> roleName = new List<string>();

    // Use this for initialization
    void Start () {
        instance = this;
        ready.onClick.AddListener(Ready);
        blueRight.onClick.AddListener(BlueRight);
        blueLeft.onClick.AddListener(BlueLeft);
        // Started by name, so StopCoroutine with the same name can stop it.
        StartCoroutine("Countdown");
        NetManager.instance.RegisterFromServer(this, "select_transfer");
        // Fills roleFace and roleName before any button press or red action can index them.
        RoleDataHandler();
        UiShowUserData();
    }

    void OnDestroy()
    {
        NetManager.instance.DeleteFromServer(this, "select_transfer");
    }

    #region send to server

    void ChangeFace(string action)
    {
        JsonData jd = new JsonData();
        jd["action"] = action;
        NetManager.instance.SocketSend("select_transfer", jd);
    }


    #endregion


    #region  button function

    public void Ready()  //ready button
    {
        // Ignores a second press; isReady is never reset in this class.
        if (isReady)
            return;
        blueClock.enabled = false;
        blueReadAnim.Play("BLUE_ready_001");
        isReady = true;
        blueReadDiamonds.SetActive(true);
        blueReadyChange.SetActive(true);
        // Stores the role name shown on the label, which EnterPlay passes to
        // GlobleData.SetCharacter.
        GlobleData.onlineGame.blueData.roleName = blueRoleText.text;
        JsonData jd = new JsonData();
        jd["action"] = "ready";
        NetManager.instance.SocketSend("select_transfer", jd);

        // Whichever side becomes ready second triggers AllReady, here or in RedReady.
        if(redIsReady)
        {
            AllReady();
        }
    }

    public void OnRecieve(string js)
    {
        try
        {
            // Each message goes through both blocks: an enterplay msgName loads the play scene,
            // and an action field drives the red panel; failures in either are swallowed.
            TransferMessage tm = LitJson.JsonMapper.ToObject<TransferMessage>(js);
            if (tm.msgName == "enterplay")
            {
                SceneManager.LoadScene("Network_double");
            }

        }
        catch { }

        JsonData j = new JsonData();
        try
        {
            j = JsonMapper.ToObject(js);
            if(j["action"] == null)
            {
                return;
            }

            string action = (string)j["action"];
            if (action == "right")
            {
                RedRight();
            }
            else if (action == "left")
            {
                RedLeft();
            }
            else if (action == "ready")
            {
                RedReady();
            }
        }
        catch
        { }
    }

    void RedRight()
    {
        // Wraps around the role list: with six roles, 5 moves to 0, and RedLeft moves 0 to 5.
        if (currentRedRole < roleFace.Count - 1)
        {
            currentRedRole++;
        }
        else
        {
            currentRedRole = 0;
        }
        RedReplaceFace(currentRedRole);
    }

    void RedLeft()
    {
        if (currentRedRole > 0)
        {
            currentRedRole--;
        }
        else
        {
            currentRedRole = roleFace.Count - 1;
        }
        RedReplaceFace(currentRedRole);
    }

    void BlueRight()
    {
        if (currentBlueRole < roleFace.Count - 1)
        {
            currentBlueRole++;
        }
        else
        {
            currentBlueRole = 0;
        }
        BlueReplaceFace(currentBlueRole);
        // The local panel updates before the action is sent; incoming right and left actions drive
        // RedRight and RedLeft the same way.
        ChangeFace("right");
    }

    void BlueLeft()
    {
        if (currentBlueRole > 0)
        {
            currentBlueRole--;
        }
        else
        {
            currentBlueRole = roleFace.Count - 1;
        }
        BlueReplaceFace(currentBlueRole);

        ChangeFace("left");
        
    }

    #endregion

    #region ui event

    public void RoleDataHandler()
    {
        // The order here defines the role numbers 0 to 5 used by both panels.
        roleFace.Add(GlobleData.face_0_normal);
        roleFace.Add(GlobleData.face_1_normal);
        roleFace.Add(GlobleData.face_2_normal);
        roleFace.Add(GlobleData.face_3_normal);
        roleFace.Add(GlobleData.face_4_normal);
        roleFace.Add(GlobleData.face_5_normal);

        roleName.Add(GlobleData.name_0);
        roleName.Add(GlobleData.name_1);
        roleName.Add(GlobleData.name_2);
        roleName.Add(GlobleData.name_3);
        roleName.Add(GlobleData.name_4);
        roleName.Add(GlobleData.name_5);
    }

    public void BlueReplaceFace(int roleNumber)
    {
        blueRoleText.text = roleName[roleNumber];
        blueRoleImage.sprite = roleFace[roleNumber];
    }

    public void RedReplaceFace(int roleNumber)
    {
        redRoleText.text = roleName[roleNumber];
        redRoleImage.sprite = roleFace[roleNumber];
    }

    private void UiShowUserData()
    {
        redName.text = GlobleData.onlineGame.redData.user_nickyname;
        blueName.text = GlobleData.onlineGame.blueData.user_nickyname;
        blueGold.text = string.Empty+GlobleData.userData.user_gold;
        blueDiamond.text = string.Empty + GlobleData.userData.user_diamond;
        redflyReduceGold.text = string.Empty + GlobleData.onlineGame.maxGold;
        blueflyReduceGold.text = string.Empty + GlobleData.onlineGame.maxGold;
        blueReduceGold.text = "-" + GlobleData.onlineGame.maxGold;
    }

    public void ReduceBlue()
    {
        StartCoroutine(ReduceBlueSe());
    }
    #endregion

    #region corotine
    /// <summary>
    /// Counts the blue gold label down by maxGold, one step per frame; the step is maxGold / 500 *
    /// 10, so maxGold 1000 goes 3000, 2980, and so on to 2000. Needs the label to hold the integer
    /// UiShowUserData wrote.
    /// </summary>
    IEnumerator ReduceBlueSe()
    {
        int gold = int.Parse(blueGold.text);
        int reduceGold = gold - GlobleData.onlineGame.maxGold;
        int number = GlobleData.onlineGame.maxGold / 500 * 10;

        for (int i = gold; i >= reduceGold; i -= number)
        {
            blueGold.text = string.Empty + i;
            yield return null;
        }
        blueReduceGold.gameObject.SetActive(false);
        yield return null;
    }

    #endregion

    #region singnal ready corotine

    private void RedReady()
    {
        // Unlike Ready there is no guard: a repeated ready action runs this again and, with
        // isReady set, starts another EnterPlay.
        redClock.enabled = false;
        redIsReady = true;
        redReadAnim.Play("RED_ready_001");
        redReadyChange.SetActive(true);

        GlobleData.onlineGame.redData.roleName = redRoleText.text;
        
        if(isReady)
        {
            AllReady();
        }
    }

    #endregion

    #region other corotine
    //count down corotine
    IEnumerator Countdown()
    {
        // Waits twelve one-second ticks; it keeps running after both sides are ready and then only
        // sets isLeave.
        while (time > 0)
        {
            yield return wait;
            time--;
        }

        if (isReady)
        {
            isLeave = false;
        }
        else
        {
            isLeave = true;
        }

        // With both sides ready the scene change is left to EnterPlay or the enterplay message.
        if (isReady == false || redIsReady == false)
        {
            SceneManager.LoadScene("Menu");
        }
    }


    #endregion

    #region close Ype smoothly

    void AllReady()
    {
        StartCoroutine(EnterPlay());
    }

    IEnumerator EnterPlay()
    {
        // Both role names are set by this point, because AllReady is only reached after both Ready
        // and RedReady have run.
        GlobleData.SetCharacter(Camp.Blue, GlobleData.onlineGame.blueData.roleName);
        GlobleData.SetCharacter(Camp.Red, GlobleData.onlineGame.redData.roleName);
        yield return new WaitForSeconds(2);

        int r = 0;
        if(GlobleData.isHost)
        {
            // Integer Random.Range excludes its maximum, so the host gets 0 to 179 and the other
            // client 180 to 359.
            r = Random.Range(0, 180);
        }
        else
        {
            r = Random.Range(180, 360);
        }

        yield return StartCoroutine(rs.RandomFirst(r));

        enterAnima.enabled = true;
        yield return wait;

        // Only the non-host loads Network_double here; on the host, the enterplay branch of
        // OnRecieve is this class's only route to that scene.
        if(GlobleData.isHost == false)
        {
            SceneManager.LoadScene("Network_double");
        }
    }


    #endregion
}
