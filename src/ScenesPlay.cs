/*
 * Builds the object trees of the play screens: single and double character select, the local
 * game-over screens, and the online matching, select and game-over screens. SelectSide gives both
 * select screens the same side layout. Pointer gives SelectDouble and NETwork_Select the same
 * spinning RotateSelf with tick and stop clips. GameOverPanel is the shared base that
 * SingerGameover and GameOver extend by finding its WinColor child. Each builder fills its
 * script's fields with the created objects and sets the clips, speeds and animator events those
 * scripts are given.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene builders of the character select screens, the game-over screens and the online match,
/// select and game-over screens: the objects, names and field values that their scripts use.
/// </summary>
public static class ScenesPlay
{
    public static void SelectSingle()
    {
        Transform canvas = Node("Canvas").transform;
        // The Canvas Animator is added disabled. SelectDouble does the same and keeps its Animator
        // as startGame.
        canvas.gameObject.AddComponent<Animator>().enabled = false;
        SelectSingleScript select = Add<SelectSingleScript>("Select", canvas);
        select.distance = 300;
        select.readyAud = GameStart.Clip("ready");
        select.normalAud = GameStart.Clip("normal");
        select.selectAud = GameStart.Clip("select");
        select.endSelectAud = GameStart.Clip("endSelect");
        // Blue is built with player true, so it gets arrows, Ready and six faces. Red, built with
        // false, has only its touxiang node, the heise image and an empty FaceSlider.
        SelectSide("Blue", select.transform, true);
        Transform red = SelectSide("Red", select.transform, false);
        // Transform.Find returns null for a missing name. It finds a child here only because
        // SelectSide always creates one named touxiang.
        Add<Image>("touxiang (1)", red.Find("touxiang"));
        Label("Text (1)", red.Find("touxiang"));
    }

    public static void SelectDouble()
    {
        Transform canvas = Node("Canvas").transform;
        SelectDoubleScript select = Add<SelectDoubleScript>("Select", canvas);
        select.distance = 300;
        select.readyAud = GameStart.Clip("ready");
        select.normalAud = GameStart.Clip("normal");
        select.startGame = canvas.gameObject.AddComponent<Animator>();
        select.startGame.enabled = false;
        SelectSide("Blue", select.transform, true);
        // Both sides are built with player true here, so each gets its own Left, Right, Ready and
        // six faces.
        SelectSide("Red", select.transform, true);
        // array is created with false as its third argument. Pointer puts the spinning RotateSelf
        // on it, and that becomes select.rotate.
        select.array = Node("array", select.transform, false);
        select.rotate = Pointer(select.array);
        select.blueline = Node("blueline", select.transform);
        select.redline = Node("redline", select.transform);
    }

    /// <summary>One side of a select screen; a player's side has arrows, Ready and the six faces.</summary>
    static Transform SelectSide(string name, Transform parent, bool player)
    {
        Transform side = Node(name, parent).transform;
        Node("touxiang", side);
        Add<Image>("heise", side);
        Transform slider = Node("FaceSlider", side).transform;
        if (player)
        {
            Btn("Left", side);
            Btn("Right", side);
            // The Ready button pulses through RotateSelf with scale 0.2 and scaleSpeed 4. Pointer
            // sets isRotate and clips on the same component type instead.
            RotateSelf pulse = Btn("Ready", side).gameObject.AddComponent<RotateSelf>();
            pulse.scale = 0.2f;
            pulse.scaleSpeed = 4f;
            for (int i = 0; i < 6; i++)
            {
                // Cells are named after the Character enum values 0 to 5. C# ToString gives a
                // member's name, or the number itself when no member has that value.
                Transform cell = Node(((Character)i).ToString(), slider).transform;
                Add<Image>("touxiang (1)", cell);
                Label("Text", cell);
            }
        }
        return side;
    }

    /// <summary>The first-mover pointer: spun by RandomFirst, ticking as it turns.</summary>
    static RotateSelf Pointer(GameObject obj)
    {
        RotateSelf rotate = obj.AddComponent<RotateSelf>();
        rotate.isRotate = true;
        rotate.aud1 = GameStart.Clip("tick");
        rotate.aud2 = GameStart.Clip("stop");
        return rotate;
    }

    /// <summary>
    /// Single-player game over: the shared panel plus a Reborn button, with BestNum and Num labels
    /// under the WinColor node that GameOverPanel creates.
    /// </summary>
    public static void SingerGameover()
    {
        Transform t = GameOverPanel(GameMode.Single);
        Btn("Reborn", t);
        Label("BestNum", t.Find("WinColor"));
        Label("Num", t.Find("WinColor"));
    }

    public static void GameOver()
    {
        Transform t = GameOverPanel(GameMode.Double);
        // GetComponent finds the GameOverScript that GameOverPanel added on this same object, so
        // the fields set here go to it.
        GameOverScript over = t.GetComponent<GameOverScript>();
        over.red = Blank("red");
        over.blue = Blank("blue");
        over.winObj = Label("win", t, "You win").gameObject;
        over.failObj = Label("fail", t, "You lose").gameObject;
        // Both result labels start inactive. The script reaches them through winObj and failObj.
        over.winObj.SetActive(false);
        over.failObj.SetActive(false);
        Transform winColor = t.Find("WinColor");
        Add<Image>("WinCharacter", winColor);
        Add<Image>("beijingkuang", winColor);
        Label("WinName", winColor);
    }

    /// <summary>
    /// Shared base: a GameOver object under a new GameOverCanvas root (not Canvas), carrying
    /// GameOverScript with the given mode and the click and gameover clips, plus Menu, Restart and
    /// an empty WinColor node. Callers use the returned transform with Find("WinColor").
    /// </summary>
    static Transform GameOverPanel(GameMode mode)
    {
        GameOverScript over = Add<GameOverScript>("GameOver", Node("GameOverCanvas").transform);
        over.mode = mode;
        over.aud = GameStart.Clip("click");
        over.winAud = GameStart.Clip("gameover");
        Btn("Menu", over.transform);
        Btn("Restart", over.transform);
        Node("WinColor", over.transform);
        return over.transform;
    }

    public static void Network_connect()
    {
        Transform canvas = Node("Canvas").transform;
        MatchView view = Add<MatchView>("MatchView", canvas);
        Transform t = view.transform;
        // Add is called here without a parent, unlike the other objects of this screen.
        view.sp = Add<SpriteRenderer>("map");
        view.matching = Label("matching", t, "Matching...").gameObject;
        view.matchSuccess = Label("matchSuccess", t, "Match found").gameObject;
        // matchSuccess and matchFail are switched off as soon as they are made. reMatch is a child
        // of matchFail, so it is hidden along with it.
        view.matchSuccess.SetActive(false);
        view.matchFail = Label("matchFail", t, "Match failed").gameObject;
        view.matchFail.SetActive(false);
        view.reMatch = Btn("reMatch", view.matchFail.transform);
        view.cancel = Btn("cancel", t);
        // EnterRoomSetting is a sibling of MatchView under the Canvas and holds the two id labels
        // aID and bID.
        EnterRoomSetting room = Add<EnterRoomSetting>("EnterRoom", canvas);
        room.aID = Label("aID", room.transform);
        room.bID = Label("bID", room.transform);
    }

    /// <summary>
    /// Online select: NetSelect holds both sides. Blue has gold and diamond labels, arrows, Ready,
    /// a clock with a timeout event and a ready animation with an event. Red has its name, flying
    /// gold label, face, clock, ready animation and the ready-change and first nodes.
    /// </summary>
    public static void NETwork_Select()
    {
        Transform canvas = Node("Canvas").transform;
        NetSelect select = Add<NetSelect>("NetSelect", canvas);
        Transform t = select.transform;
        select.enterAnima = canvas.gameObject.AddComponent<Animator>();
        select.enterAnima.enabled = false;
        select.hasReady = Blank("hasReady");

        Transform blue = Node("Blue", t).transform;
        select.blueName = Label("blueName", blue);
        select.blueGold = Label("blueGold", blue);
        select.blueDiamond = Label("blueDiamond", blue);
        select.blueReduceGold = Label("blueReduceGold", blue);
        select.blueflyReduceGold = Label("blueflyReduceGold", blue);
        select.faceSliderBlue = Node("faceSliderBlue", blue).transform;
        select.blueRoleImage = Add<Image>("blueRoleImage", select.faceSliderBlue);
        // Both sides start on GlobleData's face_0_normal sprite and name_0 text.
        select.blueRoleImage.sprite = GlobleData.face_0_normal;
        select.blueRoleText = Label("blueRoleText", select.faceSliderBlue, GlobleData.name_0);
        select.blueLeft = Btn("Left", blue);
        select.blueRight = Btn("Right", blue);
        select.ready = Btn("Ready", blue);
        select.blueClock = Add<Animator>("blueClock", blue);
        // TimeEvent goes on the clock's own object, and NetSelctBlueAnim on the ready animation's
        // object. Those are the objects whose AddEvent calls name TimeOutEvent (state clock, at
        // 10) and OpenSe (state BLUE_ready_001, at 0.5).
        select.blueClock.gameObject.AddComponent<TimeEvent>();
        select.blueClock.defaultState = "clock";
        select.blueClock.AddEvent("clock", 10, "TimeOutEvent");
        select.blueReadAnim = Add<Animator>("blueReadAnim", blue);
        select.blueReadAnim.gameObject.AddComponent<NetSelctBlueAnim>();
        select.blueReadAnim.AddEvent("BLUE_ready_001", 0.5f, "OpenSe");
        select.blueReadDiamonds = Node("blueReadDiamonds", select.blueReadAnim.transform, false);
        select.blueReadyChange = Node("blueReadyChange", blue, false);
        select.blueFirst = Node("blueFirst", blue);

        Transform red = Node("Red", t).transform;
        select.redName = Label("redName", red);
        select.redflyReduceGold = Label("redflyReduceGold", red);
        select.faceSliderRed = Node("faceSliderRed", red).transform;
        select.redRoleImage = Add<Image>("redRoleImage", select.faceSliderRed);
        select.redRoleImage.sprite = GlobleData.face_0_normal;
        select.redRoleText = Label("redRoleText", select.faceSliderRed, GlobleData.name_0);
        // Red's clock and ready animator get no events and no extra components, unlike Blue's.
        select.redClock = Add<Animator>("redClock", red);
        select.redReadAnim = Add<Animator>("redReadAnim", red);
        select.redReadyChange = Node("redReadyChange", red, false);
        select.redFirst = Node("redFirst", red);

        // The pointer gets Pointer's RotateSelf, then an arra child created with false and its own
        // Animator, which is added disabled.
        GameObject pointer = Node("pointer", t);
        select.rs = Pointer(pointer);
        select.rs.arra = Node("arra", pointer.transform, false);
        select.rs.rotater = pointer.AddComponent<Animator>();
        select.rs.rotater.enabled = false;
    }

    /// <summary>
    /// Online game over: NetGameOver with its result animator. That animator's object also carries
    /// NetGameOverAnim, whose images and role names are filled here. The events fire RedWin in
    /// win_red and BlueWin in win_blue, both at 1.
    /// </summary>
    public static void Network_GameOver()
    {
        Transform canvas = Node("Canvas").transform;
        NetGameOver over = Add<NetGameOver>("NetGameOver", canvas);
        Transform t = over.transform;
        over.gameOverAnim = Add<Animator>("gameOverAnim", t);
        NetGameOverAnim anim = over.gameOverAnim.gameObject.AddComponent<NetGameOverAnim>();
        over.gameOverAnim.AddEvent("win_red", 1, "RedWin");
        over.gameOverAnim.AddEvent("win_blue", 1, "BlueWin");
        Transform a = anim.transform;
        anim.redImage = Add<Image>("redImage", a);
        anim.blueImage = Add<Image>("blueImage", a);
        anim.redRoleName = Label("redRoleName", a);
        anim.blueRoleName = Label("blueRoleName", a);
        over.redName = Label("redName", t);
        over.BlueName = Label("BlueName", t);
        over.reduceRedGold = Label("reduceRedGold", t);
        over.reduceBlueGold = Label("reduceBlueGold", t);
        over.blueGold = Label("blueGold", t);
        over.blueDiamonds = Label("blueDiamonds", t);
        over.blueRdGold = Label("blueRdGold", t);
        over.btnRtHome = Btn("btnRtHome", t);
        over.btnOnceMore = Btn("btnOnceMore", t);
        // GameoverView is a separate object under the Canvas, and no fields of it are set here.
        Add<GameoverView>("GameoverView", canvas);
    }
}
