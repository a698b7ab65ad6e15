/*
 * Runs a match turn by turn as a scene singleton: Start registers for "transfer" messages, and
 * InitSetting wires the UI and, after a short delay, starts the first turn. Each call to
 * OverMyRound or OverNetRound goes through OverMyRoundAsync. That coroutine advances GameState,
 * raises the matching turn event for subscribers, notifies the IOverRound listeners and updates
 * the round labels, sending the round number to the peer in networked Double play. Win, OnRecieve
 * and OverTesting all lead to FadeWin, which plays the defeat effects and loads a game-over scene.
 * In online play only the host advances turns, while a guest reacts to the FromNet methods and to
 * "win" and "round" messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
public class GameManger : MonoBehaviour,IRecieveFromServer {

    /// <summary>
    /// Online-play flag, read together with GlobleData.isHost: when set, only the host advances
    /// turns and runs the victory sequence, and a guest sends "enterplay" on start.
    /// </summary>
    public bool isOnllion;
    public GameObject logCanvas;//制作况log界面测试

    public event RoundEventHandler BlueBulletEvent;//蓝方发射回合转换事件
    public event RoundEventHandler RedBulletEvent;//红方发射回合转换事件
    public event RoundEventHandler BlueBlockEvent;//蓝方方块生成事件
    public event RoundEventHandler RedBlockEvent;//红方方块生成事件

    public bool isNet = false; //标记是否是从网络中读取数据
    /// <summary>
    /// If set when a turn ends, OverMyRoundAsync waits 0.5 s before switching; it is cleared after
    /// every switch.
    /// </summary>
    public bool isLastStep = false;//是否结束
    public delegate void RoundEventHandler();

    public GameObject[] redDestroys;//红方炸瘪
    public GameObject[] bluDestroys;

    public GameObject redKo;
    public GameObject blueKo;
    public GameObject blueBaoZha;//战败特效
    public GameObject redBaoZha;//失败阵营特效

    public AudioClip backAud;//单机模式点击按钮音效
    public AudioClip winAud;//胜利音效
    public AudioClip koAud;//KO特效
    public AudioClip brokeAud;//其他音效

    public event RoundEventHandler ExitRedBlock;//退出时依次调用
    public event RoundEventHandler ExitRedBullet;
    public event RoundEventHandler ExitBlueBlock;
    public event RoundEventHandler ExitBlueBullet;

    private GameManger()
    {

    }
    public GameMode gamemode = GameMode.Single;
    private void Awake()
    {
        // The first instance to wake becomes the shared instance; a later one leaves it unchanged.
        if (GameManger.instance == null)
        {
            GameManger.instance = this;
        }
    }
    /// <summary>
    /// Turn phases. Double mode cycles BlueBullet, BlueBlock, RedBullet, RedBlock; Single mode
    /// alternates only BlueBullet and RedBlock.
    /// </summary>
    public enum GameState
    {
        BlueBullet,
        RedBullet,
        BlueBlock,
        RedBlock
    }
    public static GameManger instance;
    public Transform bluePannel;
    public Transform redsPannel;

    public Button pauseButton;
    public Button resume;
    public Button backmenu;
    public Text gold;

    public Text scoreText;
    public Text roundText;
    public Text roundText2;

    public GameObject pausePanel;
    public bool isOver = false;

    /// <summary>
    /// Dark backgrounds looked up under "2d" in InitSetting and hidden by FadeWin; redblack is
    /// looked up only outside Single mode.
    /// </summary>
    GameObject blueblack;
    GameObject redblack;

    void Start()
    {
        // Registered for the whole scene lifetime; OnDestroy removes the registration.
        NetManager.instance.RegisterFromServer(this, "transfer");
        if(isOnllion && !GlobleData.isHost)
        {
            TransferMessage tfmReq = new TransferMessage();
            tfmReq.msgName = "enterplay";
            NetManager.instance.SocketSend("select_transfer",JsonMapper.ToJson(tfmReq));
        }
        if(GlobleData.isDevelopeMode)
        {
            logCanvas.SetActive(true);
        }
        else
        {
            logCanvas.SetActive(false);
        }
        StartCoroutine(InitSetting());
    }
    
    IEnumerator InitSetting()
    {
        if (gamemode == GameMode.Single)
        {
            try
            {
                AudioManager.Instance.MainSingleBGM();
            }
            catch
            {

            }
            
        }
        else
        {
            // The first turn follows GlobleData.firstCamp, but in Double mode the first switch
            // moves straight past the bullet phase: RedBullet becomes RedBlock, BlueBullet becomes
            // BlueBlock.
            if (GlobleData.firstCamp==Camp.Red)
            {
                state = GameState.RedBullet;
            }
            else
            {
                state = GameState.BlueBullet;
            }
           
            try
            {
                AudioManager.Instance.MainBGM();
            }
            catch
            {

            }
        }
        pausePanel.SetActive(false);
        // Every name on this path must exist under this object, otherwise Find returns null, the
        // .gameObject access throws and the coroutine ends before the buttons are wired.
        blueblack = transform.Find("2d").Find("BLUE").Find("BlueBeijingBlack").gameObject;
        yield return blueblack;
        blueblack.SetActive(true);
        if (gamemode != GameMode.Single)
        {
            redblack = transform.Find("2d").Find("RED").Find("RedBeijingBlack").gameObject;
            yield return redblack;
            redblack.SetActive(true);
        }

        blueBaoZha = transform.Find("zongbu_posui_lanse").gameObject;
        yield return blueBaoZha;
        redBaoZha = transform.Find("zongbu_posui_hongse").gameObject;
        yield return redBaoZha;

        blueBaoZha.SetActive(false);
        redBaoZha.SetActive(false);

        isOver = false;
        // Time.timeScale is global and survives scene loads, so a 0 left by Pause or a Single
        // game-over is undone here.
        Time.timeScale = 1;
        bluePannel.Find("BlueCannon").GetComponent<Cannon>().SetOringinPosition();
        redsPannel.Find("RedCannon").GetComponent<Cannon>().SetOringinPosition();
        pauseButton.onClick.AddListener(Pause);
        resume.onClick.AddListener(Resume);
        yield return null;
        backmenu.onClick.AddListener(BackToMenu);
        yield return new WaitForSeconds(0.5f);
        // After 0.5 s the first turn starts: through OverNetRound on an online host and
        // OverMyRound offline; an online guest starts none and waits for the host.
        if (isOnllion)
        {
            if (GlobleData.isHost)
            {
                OverNetRound();
            }
        }
        else
        {
            OverMyRound();
        }

    }
    /// <summary>
    /// Freezes game time and input; a failure in AudioManager is ignored.
    /// </summary>
    void Pause()
    {
        try
        {
            AudioManager.Instance.PlayAudio(backAud,1);
        }
        catch
        {

        }
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        GetComponent<InputManager>().isPause = true;

    }
    /// <summary>
    /// Time restarts at once, but InputManager stays paused for another 0.5 s through FadeResume.
    /// </summary>
    void Resume()
    {
        Time.timeScale = 1;
        if (!GlobleData.isCloseMusic)
        {
            AudioSource.PlayClipAtPoint(backAud, Camera.main.transform.position, 0.3f);
        }
        pausePanel.SetActive(false);
        StartCoroutine(FadeResume());

    }
    IEnumerator FadeResume()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<InputManager>().isPause = false;
    }

    void BackToMenu()
    {
        // Reset first, because WaitForSeconds in DelayBackToMenu counts scaled time and would
        // never finish from the paused state.
        Time.timeScale = 1;
        if (!GlobleData.isCloseMusic)
        {
            AudioSource.PlayClipAtPoint(backAud, Camera.main.transform.position, 0.3f);
        }
        StartCoroutine(DelayBackToMenu());
    }

    void OnDestroy()
    {
        // In network mode, leaving the scene tells the server the player quit the room. In every
        // mode it stops receiving transfers.
        if (GlobleData.netMode == NetGameMode.Net)
        {
            GameExit gameExit = new GameExit();
            gameExit.roleId = GlobleData.userData.user_roleId;
            NetManager.instance.SocketSend("quit_room_req", JsonMapper.ToJson(gameExit));
            
        }
        NetManager.instance.DeleteFromServer(this, "transfer");
    }
    IEnumerator DelayBackToMenu()
    {
       
        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadScene("Menu");
    }
    /// <summary>
    /// Always marks the round over and resets both combo counters, even when it then returns early:
    /// an online guest, or any client with isNet set, never advances the state here.
    /// </summary>
    public void OverMyRound()
    { 
        roundOver = true;//所有方块停止，子弹不可发射
        ClearCombos();
        if (isOnllion && !GlobleData.isHost)
        {
            return;
        }
       
        if (isNet)
        {
            return;
        }
        StartCoroutine(OverMyRoundAsync());
    }
    /// <summary>
    /// Host-side switch that, unlike OverMyRound, leaves roundOver, the combo counters and isNet
    /// alone.
    /// </summary>
    public void OverNetRound()
    {
        if (isOnllion && !GlobleData.isHost)
        {
            return;
        }
        StartCoroutine(OverMyRoundAsync());
    }
    public int round=1;
    public float littleRound = 3;
    
    public bool roundOver=true;//判断这一局是否结束

    IEnumerator OverMyRoundAsync()
    {

        // After a win no switch happens until ReturnGame or GameOverScript.ReturnGame clears
        // isOver.
        if (!isOver)//游戏没结束
        {
            // littleRound starts at 3 and counts switches. Double: four per round, so 4 gives 1, 7
            // gives 1 and 8 gives 2. Single: two per round, so 4 gives 4/2-1 = 1, 5 gives 1.5
            // truncated to 1, and 6 gives 2.
            littleRound++;
            if(gamemode!=GameMode.Single)
            {
                round = (int)(littleRound/4f);
            }
            else
            {
                round = (int)(littleRound / 2f-1);
            }
            
            if (isLastStep)
            {
                yield return new WaitForSeconds(0.5f);
            }
            switch (gamemode)
            {
                case GameMode.Single:
                    // Only BlueBullet and RedBlock are handled; in any other state nothing changes
                    // and no event is raised.
                    switch (state)
                    {
                        case GameState.BlueBullet:
                            //蓝方回合   状态为 蓝方子弹
                            state = GameState.RedBlock;
                            RedBlockEvent();
                            break;

                        case GameState.RedBlock:
                            state = GameState.BlueBullet;
                            BlueBulletEvent();


                            break;
                    }
                    break;
                case GameMode.Double:
                    switch (state)
                    {
                        case GameState.BlueBullet:
                            //蓝方回合   状态为 蓝方子弹
                            state = GameState.BlueBlock;
                            BlueBlockEvent();
                            
                            break;
                        case GameState.RedBullet:
                            //红方回合   状态为 红方子弹
                            state = GameState.RedBlock;
                            RedBlockEvent();
                            break;
                        // Leaving a block phase raises its Exit event, then waits 0.5 s before the
                        // other side's bullet turn. The state changes before the wait, so a call
                        // made during it starts from the new state.
                        case GameState.BlueBlock:
                            //蓝方回合   状态为 蓝方方块
                            state = GameState.RedBullet;
                            ExitBlueBlock();
                            yield return new WaitForSeconds(0.5f);
                            RedBulletEvent();
                            
                            break;
                        case GameState.RedBlock:
                            //红方回合   状态为 红方方块
                            state = GameState.BlueBullet;
                            ExitRedBlock();
                            yield return new WaitForSeconds(0.5f);
                            BlueBulletEvent();

                            break;
                    }
                    break;
                // Debug mode keeps the state as it is and simply reopens the blue bullet turn.
                case GameMode.Debug:
                    BlueBulletEvent();
                    break;
            }
            // Listeners hear of every switch in every mode, after the turn event has fired.
            for (int i = 0; i < overRoundListener.Count; i++)
            {
                overRoundListener[i].OnOverRound();
            }
            roundText.text = round+"";
            if (gamemode == GameMode.Double)
            {
                // The peer receives the new number in OnRecieve and shows it on both labels.
                if (GlobleData.netMode == NetGameMode.Net)
                {
                    //发送给对方客户端
                    TransferMessage tfm = new TransferMessage();
                    tfm.msgName = "round";
                    tfm.roun = round;
                    NetManager.instance.SocketSend("transfer", JsonMapper.ToJson(tfm));
                }
                roundText2.text = round + "";
            }
            isLastStep = false;
        }
        
    }
    /// <summary>
    /// In Single mode this is never assigned in InitSetting, so the first switch starts from its
    /// Inspector or default value.
    /// </summary>
    public GameState state;
    public float startSpeed;//子弹初速度
    private float overTestingTime = 5;//收到获胜的5秒后再弹一次获胜
    /// <summary>
    /// Guest-only fallback for the victory screen. Once isOver is true in network play, it counts 5
    /// s of frame time and then plays FadeWin once with the camp and position saved by Win, unless
    /// the host's win notice has started FadeWin first.
    /// </summary>
    public void OverTesting()
    {
        // Runs only while the fallback has not fired, in Net mode, after the match is over, and on
        // a guest. Time.deltaTime is scaled, so the countdown stops while timeScale is 0.
        if (!overTesting)
            if (GlobleData.netMode == NetGameMode.Net)
                if (isOver)
                    if(!GlobleData.isHost)
                    {
                        overTestingTime -= Time.deltaTime;
                        if(overTestingTime<0)
                        {
                            overTesting = true;
                            StartCoroutine(FadeWin(guestCamp,guestPos));
                            //进行强制弹出
                        }
                    }
    }
    bool overTesting = false;
    private void Update()
    {
        // Polled every frame so the guest fallback can fire.
        OverTesting();
        if (gamemode == GameMode.Single)
        {
            scoreText.text = socre + "";
        }
    }
    public int socre=0;
    Camp guestCamp;
    Vector2 guestPos;
    /// <summary>
    /// Handles "transfer" messages. For "win", camp 0 maps to Red and any other value to Blue, then
    /// WinFromServer runs. For "round", only the labels change, and only in Net mode; round and
    /// state are left untouched. Any exception while parsing or handling is swallowed, so a
    /// malformed message is dropped.
    /// </summary>
    public void OnRecieve(string funcbody)
    {
        try
        {
            TransferMessage tfm = JsonMapper.ToObject<TransferMessage>(funcbody);
            if (tfm.msgName == "win")
            {
                Camp camp;
                if (tfm.camp == 0)
                {
                    camp = Camp.Red;
                }
                else
                {
                    camp = Camp.Blue;
                }
                Vector2 pos = new Vector2(float.Parse(tfm.x.ToString()), float.Parse(tfm.y.ToString()));
                WinFromServer(camp, pos);
            }
            if (GlobleData.netMode == NetGameMode.Net)
            {
                if (tfm.msgName == "round")
                {
                    roundText.text = "" + tfm.roun;
                    roundText2.text = "" + tfm.roun;
                }
            }
        }
        catch
        {

        }

    }
    /// <summary>
    /// Entry point when a side wins. A network guest only records the camp and position and marks
    /// the match over, for the fallback in OverTesting. The victory sequence runs only offline or on
    /// the host.
    /// </summary>
    public void Win(Camp winCamp,Vector2 pos)
    {
        // A guest only stores the result here; the sequence itself comes from the host's message
        // or from OverTesting.
        if (GlobleData.netMode == NetGameMode.Net)
        {
            if (!GlobleData.isHost)
            {
                guestCamp = winCamp;
                guestPos = pos;
                isOver = true;
            }
        }

        // isOnllion and GlobleData.netMode are checked separately; this block runs when offline or
        // when hosting.
        if (!isOnllion || GlobleData.isHost)
        {
            // In development mode a scene is reloaded instead of the victory sequence, and isOver
            // is not set.
            if (GlobleData.isDevelopeMode)
            {
                //测试模式进行点击即可
                if (gamemode == GameMode.Double)
                {
                    SceneManager.LoadScene("MainSingle");
                }
                else
                {
                    SceneManager.LoadScene("MainDouble");
                }
            }
            else
            {
                // Once the match is over, a further win on this side is ignored.
                if (isOver)
                {
                    return;
                }
                isOver = true;
                StartCoroutine(FadeWin(winCamp, pos));
                //图片进入倒地状态，蓝方红方小人进入倒地状态
                //判断是否为联机模式
                if (isOnllion)
                {
                    //发送给对方客户端
                    TransferMessage tfm = new TransferMessage();
                    // The guest turns this into WinFromServer, which sets overTesting so the
                    // fallback does not play FadeWin a second time.
                    tfm.msgName = "win";
                    tfm.camp = (int)winCamp;
                    tfm.x = pos.x;
                    tfm.y = pos.y;
                    NetManager.instance.SocketSend("transfer", JsonMapper.ToJson(tfm));
                }
            }
        }
    }
    /// <summary>
    /// 从网络端收到获胜公告从而启动动画
    /// </summary>
    /// <param name="winCamp"></param>
    /// <param name="pos"></param>
    private void WinFromServer(Camp winCamp, Vector2 pos)
    {
        // Set before starting so OverTesting cannot also start FadeWin.
        overTesting = true;
        StartCoroutine(FadeWin(winCamp, pos));
    }
    /// <summary>
    /// Freezes input and records the camp in GlobleData for the game-over screen. Single mode saves
    /// the best round; other modes play the defeat effects for the passed camp. Each branch then
    /// loads its end scene.
    /// </summary>
    IEnumerator FadeWin(Camp winCamp, Vector2 pos)
    {
        blueblack.SetActive(false);
        if (gamemode == GameMode.Double)
        {
            redblack.SetActive(false);
        }


        GetComponent<InputManager>().isPause = true;

        try
        {
            AudioManager.Instance.PlayAudio(winAud, 1);
        }
        catch
        {

        }

        GlobleData.SetWinCamp(winCamp);

        if (gamemode == GameMode.Single)
        {
            blueBaoZha.gameObject.SetActive(false);
            bluePannel.gameObject.SetActive(true);

           
            yield return new WaitForSeconds(0.5f);

            // Keeps the highest Single round in PlayerPrefs: with 3 stored, round 5 replaces it,
            // while round 2 leaves 3.
            if (!PlayerPrefs.HasKey("SingleRound") || PlayerPrefs.GetInt("SingleRound") < round)
            {
                PlayerPrefs.SetInt("SingleRound", round);
            }

            try
            {
                AudioManager.Instance.OverSingleBGM();
            }
            catch
            {

            }
        }
        else
        {



            // The passed camp is the side that breaks. For Red, the red panel gets "bianhui", the
            // red explosion shows, redDestroys hide, SpeakController.OnSuccessBlue runs, redKo
            // shows and the Red blocks are destroyed through MapManager.
            if (winCamp == Camp.Red)
            {
                redsPannel.GetComponent<Animator>().SetTrigger("bianhui");
                redBaoZha.SetActive(true);
                for (int i = 0; i < redDestroys.Length; i++)
                {
                    redDestroys[i].SetActive(false);
                }

                yield return new WaitForSeconds(1f);
                SpeakController.instance.OnSuccessBlue();

            }
            else
            {
                bluePannel.GetComponent<Animator>().SetTrigger("bianhui");
                blueBaoZha.SetActive(true);
                for (int i = 0; i < bluDestroys.Length; i++)
                {
                    bluDestroys[i].SetActive(false);
                }
                yield return new WaitForSeconds(1f);
                SpeakController.instance.OnSuccessRed();
            }
            yield return new WaitForSeconds(1f);
            if (gamemode == GameMode.Double)
            {
                DestroyAllBlock(winCamp);
            }
            try
            {
                if (winCamp == Camp.Red)
                {

                    redKo.SetActive(true);
                }
                else
                {
                    blueKo.SetActive(true);
                }
            }
            catch
            {

            }
            try
            {
                AudioManager.Instance.PlayAudio(koAud, 1);
            }
            catch
            {

            }
        }

        yield return new WaitForSeconds(1f);
        if (gamemode == GameMode.Single)
        {

            // Freezes the board under the additively loaded "SingerGameover" overlay;
            // GameOverScript.ReturnGame restores time and unloads it.
            Time.timeScale = 0;
            GlobleData.score = socre;
            Application.LoadLevelAdditive("SingerGameover");
        }
        else if (isOnllion)
        {
            yield return new WaitForSeconds(1f);
            SceneManager.LoadScene("Network_GameOver");
        }
        else
        {
            yield return new WaitForSeconds(1f);
            SceneManager.LoadScene("GameOver");
        }
    }

    #region 记录单局游戏Combos
    /// <summary>
    /// Counts hits in the current bullet turn. The banner appears only once the count before a hit
    /// exceeds 4: hit 6 finds 5, activates the banner and plays its animation, and the text then
    /// reads 6. Other states do nothing.
    /// </summary>
    public void AddCombos()
    {
        switch (state)
        {
            case GameState.RedBullet:
                if (!redCombosObj.activeSelf)
                {
                    if (redCombosNumber > 4)
                    {
                        redText.text = "" + redCombosNumber;
                        redCombosObj.SetActive(true);
                        redAnim.Play("ziti_donghua_hong");
                    }

                }
                // Each hit restarts combosShowTime from combosTime and enlarges the number to 1.6
                // scale.
                combosShowTime = combosTime;
                redCombosNumber++;
                redText.text = "" + redCombosNumber;
                redCbNbObj.transform.localScale = nbV;
                break;
            case GameState.BlueBullet:
                if (!blueCombosObj.activeSelf)
                {
                    if (blueCombosNumber > 4)
                    {
                        blueText.text = "" + blueCombosNumber;
                        blueCombosObj.SetActive(true);
                        blueAnim.Play("ziti_donghua_lan");
                    }

                }
                combosShowTime = combosTime;
                blueCombosNumber++;
                blueText.text = "" + blueCombosNumber;
                blueCbNbObj.transform.localScale = nbV;
                break;


        }

    }
    #endregion
    public Animator redAnim;
    public Text redText;
    public int redCombosNumber = 0;
    public GameObject redCombosObj;//cbNb的父对象

    public Animator blueAnim;
    public Text blueText;
    public int blueCombosNumber = 0;
    public GameObject blueCombosObj;
    [Header("combos等待时间")]
    [Range(0, 10)]
    public float combosTime;//combos等候时间

    public GameObject redCbNbObj;
    public GameObject blueCbNbObj;
    public GameObject hurryObj;
    public Animator redClock;
    public Animator blueClock;

    public float combosShowTime=2;//combos展示时间
    private Vector3 nbV = new Vector3(1.6f,1.6f,1.6f);
    /// <summary>
    /// Resets only the counters; the banner objects keep their active state.
    /// </summary>
    private void ClearCombos()
    {
        redCombosNumber = 0;
        blueCombosNumber = 0;
    }
    /// <summary>
    /// Both switch methods simply end the current turn; the camp in the name is not used.
    /// </summary>
    public void SwitchRedRound()
    {
        OverMyRound();
    }
    public void SwitchBlueRound()
    {
        OverMyRound();
    }
    /// <summary>
    /// Counts toward the blue combo whatever the state, and adds one point to the Single score
    /// shown in Update.
    /// </summary>
    public void AddScore()
    {
        if (!blueCombosObj.activeSelf)
        {
            if (blueCombosNumber > 4)
            {
                blueText.text = "" + blueCombosNumber;
                blueCombosObj.SetActive(true);
                blueAnim.Play("ziti_donghua_lan");
            }

        }
        combosShowTime = combosTime;
        blueCombosNumber++;
        blueText.text = "" + blueCombosNumber;
        blueCbNbObj.transform.localScale = nbV;
        socre++;

    }
    public void AddGold(int number)
    {
        // GetInt returns 0 for a missing key, so the first call stores number itself.
        PlayerPrefs.SetInt("Gold",PlayerPrefs.GetInt("Gold")+number);
    }
    /// <summary>
    /// 开启子弹发射下一回合
    /// </summary>
    public void ReturnGame()
    {
        // Must be cleared before OverMyRound, because OverMyRoundAsync does nothing while isOver
        // is set.
        isOver = false;

        GetComponent<InputManager>().isPause = false;
        Time.timeScale = 1;
        try
        {
            AudioManager.Instance.PlayAudio(brokeAud, 1);
        }
        catch
        {

        }
        OverMyRound();
    }
    public void DestroyAllBlock(Camp destroyCamp)
    {
        // Needs a MapManager on this same object.
        GetComponent<MapManager>().DestroyAll(destroyCamp);
    }
    /// <summary>
    /// IOverRound objects notified after each switch and by OverLittleRoundFromNet.
    /// </summary>
    public List<IOverRound> overRoundListener = new List<IOverRound>();

    #region 用于网络接收
    //由于FUNCTION的阻塞性，可以创建一堆方法用于接收网络端事件
    public void BlueInputRoundFromNet()
    {
        // Each FromNet method except OverLittleRoundFromNet acts only on an online non-host. It
        // raises the same event the host's switch raised, without changing state, round or
        // littleRound.
        if (!isOnllion)
        {
            return;
        }
        if (GlobleData.isHost)
        {
            return;
        }
        BlueBulletEvent();

    }

    public void RedInputRoundFromNet()
    {
        if (!isOnllion)
        {
            return;
        }
        if (GlobleData.isHost)
        {
            return;
        }
        RedBulletEvent();
    }
    public void BlueBlockRoundFromNet()
    {
        if (!isOnllion)
        {
            return;
        }
        if (GlobleData.isHost)
        {
            return;
        }
        BlueBlockEvent();
    }

    public void RedBlockRoundFromNet()
    {
        if (!isOnllion)
        {
            return;
        }
        if (GlobleData.isHost)
        {
            return;
        }
        RedBlockEvent();
    }

    public void OverLittleRoundFromNet()
    {
        // No online or host check here, so listeners are notified on any client.
        for (int i = 0; i < overRoundListener.Count; i++)
        {
            overRoundListener[i].OnOverRound();
        }
    }
    public void ExitBlueRoundFromNet()
    {
        if (!isOnllion)
        {
            return;
        }
        if (GlobleData.isHost)
        {
            return;
        }
        ExitBlueBlock();
    }

    public void ExitRedRoundFromNet()
    {
        if (!isOnllion)
        {
            return;
        }
        if (GlobleData.isHost)
        {
            return;
        }
        ExitRedBlock();
    }

    #endregion
}
