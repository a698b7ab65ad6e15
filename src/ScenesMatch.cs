/*
 * Builds a match scene in code. The three public entries differ only in the mode and online flag
 * they pass to Match. Match creates, in order, the camera, SpeakController, one GameManager object
 * carrying the managers, both cannon panels, the Canvas UI, OnlySpring and both character sides.
 * Cross-references are set as fields here, such as InputManager's cannons through out parameters.
 * SingleTable and DoubleTable build the difficulty steps with Step.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The match scenes: single player, two players on one device and the online match. The board is
/// world units (blue cannon at y -5, red at y 5); the UI sits under Canvas.
/// </summary>
public static class ScenesMatch
{
    public static void MainSingle()
    {
        Match(GameMode.Single, false);
    }

    public static void MainDouble()
    {
        Match(GameMode.Double, false);
    }

    public static void Network_double()
    {
        // Only the online match passes true, which adds the network components and lets Cannon run
        // the turn clocks.
        Match(GameMode.Double, true);
    }

    static void Match(GameMode mode, bool online)
    {
        Camera cam = Add<Camera>("Main Camera");
        cam.gameObject.tag = "MainCamera";
        // At z -10 the camera looks along +z at the board in the z 0 plane.
        cam.transform.position = new Vector3(0, 0, -10);

        // SpeakController wakes before the SpeakManagers that subscribe to it in OnEnable.
        Add<SpeakController>("SpeakController").combo = 3;

        GameObject gmObj = Node("GameManager");
        Transform gmT = gmObj.transform;
        // Mode and online are set right after AddComponent; MapManager and Cannon read them in
        // Start, which runs after this builder returns.
        GameManger gm = gmObj.AddComponent<GameManger>();
        gm.gamemode = mode;
        gm.isOnllion = online;
        // PoolManager sets its static instance in Awake, so every later Take and DestroyObject
        // goes to this scene's pool.
        gmObj.AddComponent<PoolManager>();
        // MapManager must sit on the same object as GameManger: its Start calls
        // GetComponent<GameManger>(), and Cannon reaches it through
        // GameManger.instance.GetComponent<MapManager>().
        gmObj.AddComponent<MapManager>();
        // The double table has gold probability 0, and its later steps start sooner, at rounds 3
        // and 6 instead of 4 and 8.
        gmObj.AddComponent<DataList>().datas = mode == GameMode.Single ? SingleTable() : DoubleTable();
        InputManager im = gmObj.AddComponent<InputManager>();
        im.isOnline = online;
        if (online)
        {
            gmObj.AddComponent<NetPlayCtrl>();
            gmObj.AddComponent<NetObjManager>();
            gmObj.AddComponent<NetInputSender>();
            gmObj.AddComponent<NetInputReceive>();
        }
        Transform twoD = Node("2d", gmT).transform;
        Add<SpriteRenderer>("BlueBeijingBlack", Node("BLUE", twoD).transform);
        Add<SpriteRenderer>("RedBeijingBlack", Node("RED", twoD).transform);
        Node("zongbu_posui_lanse", gmT);
        Node("zongbu_posui_hongse", gmT);
        // The log canvas and both KO objects start inactive.
        gm.logCanvas = Node("LogCanvas", gmT, false);
        gm.redDestroys = new GameObject[0];
        gm.bluDestroys = new GameObject[0];
        gm.redKo = Node("redKo", gmT, false);
        gm.blueKo = Node("blueKo", gmT, false);
        gm.backAud = GameStart.Clip("back");
        gm.winAud = GameStart.Clip("win");
        gm.koAud = GameStart.Clip("ko");
        gm.brokeAud = GameStart.Clip("broke");

        // This path is the name GamePrefabs registers the ball under.
        GameObject ball = Resources.Load<GameObject>("Gameplay/Ball");
        // Each Panel call fills three InputManager fields through out parameters; blue's cannon
        // sits at y -5 and red's at y 5.
        gm.bluePannel = Panel("bluePannel", "BlueCannon", Camp.Blue, -5, ball, out im.blueCannon, out im.blueCan, out im.blueLine);
        gm.redsPannel = Panel("redsPannel", "RedCannon", Camp.Red, 5, ball, out im.redCannon, out im.redCan, out im.redLine);

        Transform canvas = Node("Canvas").transform;
        gm.pauseButton = Btn("pause", canvas);
        gm.pausePanel = Node("pausePanel", canvas);
        gm.resume = Btn("resume", gm.pausePanel.transform);
        gm.backmenu = Btn("back", gm.pausePanel.transform);
        // PlayerPrefs.GetInt returns 0 when "Gold" was never stored, so the label starts at 0.
        gm.gold = Label("gold", canvas, PlayerPrefs.GetInt("Gold").ToString());
        gm.scoreText = Label("score", canvas, "0");
        gm.roundText = Label("round", canvas, "1");
        gm.roundText2 = Label("round2", canvas, "1");
        gm.combosTime = 2;
        gm.blueCombosObj = Combos<bluecombos>("bluecombos", canvas, "END_ziti_xiaoshi_001", "BlueClose", out gm.blueAnim, out gm.blueCbNbObj, out gm.blueText);
        gm.redCombosObj = Combos<redcombos>("redcombos", canvas, "ziti_xiaoshi_002", "RedClose", out gm.redAnim, out gm.redCbNbObj, out gm.redText);
        gm.hurryObj = Node("hurry", canvas, false);
        // Each clock gets its own camp's cannon.
        gm.blueClock = Clock("blueClock", canvas, im.blueCannon);
        gm.redClock = Clock("redClock", canvas, im.redCannon);

        OnlySpring spring = Add<OnlySpring>("OnlySpring");
        spring.waitTime = 1;
        // The spring prefab comes from the same "Gameplay/" registration as the ball.
        spring.springProp = Resources.Load<GameObject>("Gameplay/Spring");

        // The sides sit at y -7 and 7, beyond the cannons at ±5.
        Side(Camp.Blue, "Blue", -7);
        Side(Camp.Red, "Red", 7);
    }

    static Transform Panel(string name, string cannonName, Camp camp, float y, GameObject ball,
        out Cannon cannon, out GameObject can, out GameObject line)
    {
        GameObject panel = Node(name);
        panel.AddComponent<Animator>();
        cannon = Add<Cannon>(cannonName, panel.transform);
        cannon.transform.position = new Vector3(0, y, 0);
        cannon.camp = camp;
        cannon.ballPrefab = ball;
        can = Add<SpriteRenderer>("pao", cannon.transform).gameObject;
        if (camp == Camp.Red)
        {
            // Red's barrel is turned to point down, toward blue's half.
            can.transform.up = Vector3.down;
        }
        // The aim line is an inactive child of the barrel, so it turns with the barrel.
        line = Node("line", can.transform, false);
        return panel.transform;
    }

    /// <summary>A combo counter; its fade-out clip hides it (the clip's event calls close).</summary>
    static GameObject Combos<T>(string name, Transform canvas, string fadeOut, string close, out Animator anim, out GameObject cbNb, out Text text) where T : Component
    {
        // The counter object starts inactive.
        GameObject obj = Node(name, canvas, false);
        obj.AddComponent<T>();
        anim = obj.AddComponent<Animator>();
        anim.AddEvent(fadeOut, 0.5f, close);
        cbNb = Node("cbNb", obj.transform);
        text = Label("Text", cbNb.transform, "0");
        return obj;
    }

    /// <summary>A turn clock (run online only, by Cannon): the hurry at 10 s, the turn passes at 15 s.</summary>
    static Animator Clock(string name, Transform canvas, Cannon cannon)
    {
        Animator clock = Add<Animator>(name, canvas);
        // The clock starts disabled; Cannon.OpenTurn enables it online and CloseCannon disables it
        // again.
        clock.enabled = false;
        clock.defaultState = "clock";
        clock.AddEvent("clock", 10, "OpenHurry");
        clock.AddEvent("clock", 15, "SwitchRole");
        clock.gameObject.AddComponent<NetRoundTime>().cannon = cannon;
        return clock;
    }

    /// <summary>
    /// A camp's character: speech bubbles of each character, mood face, dimming and the character
    /// switch.
    /// </summary>
    static void Side(Camp camp, string prefix, float y)
    {
        Transform side = Node(prefix + "Side").transform;
        side.position = new Vector3(0, y, 0);
        Transform speak = Node(prefix + "Speak", side).transform;
        // One talk node is built for each Character value 0 to 5, named by the enum's ToString.
        for (int i = 0; i < 6; i++)
        {
            GameObject talk = Node(((Character)i).ToString(), speak);
            talk.AddComponent<Animator>();
            Label("Text_putong", talk.transform, "Let's go!");
            Label("Text1_lianji", talk.transform, "Combo!");
            Label("Text1_direnyajing", talk.transform, "Too close!");
            Label("Text1_zijiyajing", talk.transform, "Almost there!");
            SpeakManager sm = talk.AddComponent<SpeakManager>();
            sm.character = (Character)i;
            sm.camp = camp;
            // The clip name joins the prefix and the index, e.g. "BlueTalk0" for Character 0 on
            // blue.
            sm.aud = GameStart.Clip(prefix + "Talk" + i);
        }

        GameObject face = Node(prefix + "Emotion", side);
        face.AddComponent<SpriteRenderer>();
        Label("Text", Node("Canvas", face.transform).transform);
        face.AddComponent<EmotionManager>().camp = camp;

        GameObject dim = Node(prefix + "Black", side);
        dim.AddComponent<SpriteRenderer>();
        // The dimmer's collider is added disabled.
        dim.AddComponent<BoxCollider2D>().enabled = false;
        FadeBlackEff fb = dim.AddComponent<FadeBlackEff>();
        fb.camp = camp;
        fb.fadeIntensity = 0.5f;
        fb.speed = 1;
        dim.AddComponent<OpenCollider>().fb = fb;

        CharacterSwitch cs = Add<CharacterSwitch>(prefix + "Character", side);
        cs.camp = camp;
        Transform t = cs.transform;
        cs.Natural = Node("Natural", t, false);
        cs.Yandere = Node("Yandere", t, false);
        cs.Tsundere = Node("Tsundere", t, false);
        cs.Scheming = Node("Scheming", t, false);
        cs.Reticene = Node("Reticence", t, false);
        cs.Sister = Node("Sister", t, false);
    }

    /// <summary>
    /// Builds one difficulty step. Entries 0 to 3 of count and power give the odds of 1 to 4 blocks
    /// and of power 1 to 4. The props follow the order of MapManager.Roll: add ball, temp ball, the
    /// two lasers, spring, gold. Both camps get the same rebound count. For example, Step(4, ...)
    /// with power {0.5, 0.5, 0, 0} and maxPower 2 gives power 1 or 2, so at round 5 a block's hit
    /// points are 5 or 10.
    /// </summary>
    static DataList.MyData Step(int round, int extra, float[] count, float[] power, int maxPower, float[] props, int times)
    {
        DataList.MyData d = new DataList.MyData();
        d.round = round;
        d.extraRound = extra;
        d.singleProbability = count[0];
        d.doubleProbability = count[1];
        d.tribleProbability = count[2];
        d.quadraProbability = count[3];
        d.singlePowerProbability = power[0];
        d.doublePowerProbability = power[1];
        d.triblePowerProbability = power[2];
        d.quadraPowerProbability = power[3];
        d.maxPowerOfRound = maxPower;
        d.addBulletProbability = props[0];
        d.tempBulletProbability = props[1];
        d.razer0Probability = props[2];
        d.razer1Probability = props[3];
        d.springProbability = props[4];
        d.goldProbability = props[5];
        d.red_Times = times;
        d.blue_Times = times;
        return d;
    }

    /// <summary>
    /// The first single step has extraRound 1. For red's first block step the row count is min(1 +
    /// 1, 4 - (-1) x 4) = 2, so rows spawn at y 4 and 3. Later steps allow 10, then 12 rebounds.
    /// </summary>
    static DataList.MyData[] SingleTable()
    {
        return new[]
        {
            Step(1, 1, new[] { 0.5f, 0.5f, 0, 0 }, new[] { 1f, 0, 0, 0 }, 1, new[] { 0.3f, 0.1f, 0.1f, 0.1f, 0.1f, 0.2f }, 8),
            Step(4, 0, new[] { 0.2f, 0.4f, 0.4f, 0 }, new[] { 0.5f, 0.5f, 0, 0 }, 2, new[] { 0.3f, 0.1f, 0.1f, 0.1f, 0.1f, 0.2f }, 10),
            Step(8, 0, new[] { 0, 0.3f, 0.4f, 0.3f }, new[] { 0.4f, 0.3f, 0.2f, 0.1f }, 4, new[] { 0.3f, 0.1f, 0.1f, 0.1f, 0.1f, 0.2f }, 12),
        };
    }

    /// <summary>
    /// With extraRound 0, the first block step in two-player mode spawns one row, min(1, 4 - 1) =
    /// 1. The rebound limits are 8, 10 and 12, as in the single table.
    /// </summary>
    static DataList.MyData[] DoubleTable()
    {
        return new[]
        {
            Step(1, 0, new[] { 0.5f, 0.5f, 0, 0 }, new[] { 1f, 0, 0, 0 }, 1, new[] { 0.3f, 0.1f, 0.1f, 0.1f, 0.1f, 0 }, 8),
            Step(3, 0, new[] { 0.2f, 0.4f, 0.4f, 0 }, new[] { 0.5f, 0.5f, 0, 0 }, 2, new[] { 0.3f, 0.1f, 0.1f, 0.1f, 0.1f, 0 }, 10),
            Step(6, 0, new[] { 0, 0.3f, 0.4f, 0.3f }, new[] { 0.4f, 0.3f, 0.2f, 0.1f }, 4, new[] { 0.3f, 0.1f, 0.1f, 0.1f, 0.1f, 0 }, 12),
        };
    }
}
