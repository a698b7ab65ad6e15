/*
 * Builds the object trees of five screens in code: the network login, the main menu, the profile,
 * the store and the ranking. Each public method creates nodes through SceneKit's helpers, adds the
 * screen's scripts and fills their fields with the labels, buttons, images and animators it
 * creates, then wires click listeners. Scene changes come from Go, which attaches SwitchToScene
 * with a scene name. Close gives panels their close button. The two top-up panels of the menu and
 * the two of the store all come from PayPanel over the same two product lists.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene builders of the login, menu, profile, store and ranking screens: the objects, names and
/// field values that the scripts of each screen use.
/// </summary>
public static class ScenesMenu
{
    /// <summary>
    /// Gold product ids. Each id becomes one button's name and the argument that button passes to
    /// GooglePlayPay.BuyProductID, both in the menu's addGoldUi and in the store's objAddGold.
    /// </summary>
    static readonly string[] coins = { "coin_50000", "coin_100000", "coin_275000", "coin_550000", "coin_1250000", "coin_3750000", "coin_8500000" };
    /// <summary>
    /// Diamond product ids, used the same way for addDiamondsUi and objAddDiamonds. The array order
    /// is the order in which the buttons are created.
    /// </summary>
    static readonly string[] diamonds = { "diamond_5", "diamond_10", "diamond_25", "diamond_60", "diamond_125", "diamond_325", "diamond_750" };

    /// <summary>
    /// Login screen: App sits under the Canvas with one label for each connection state. reConnet
    /// is a child of the connetFail label, so deactivating that label also hides the retry button.
    /// </summary>
    public static void Network_menu()
    {
        App app = Add<App>("App", Node("Canvas").transform);
        Transform t = app.transform;
        app.conneting = Label("conneting", t, "Connecting...").gameObject;
        app.conneSuccess = Label("conneSuccess", t, "Login succeeded").gameObject;
        app.connetFail = Label("connetFail", t, "Connection failed").gameObject;
        app.reConnet = Btn("reConnet", app.connetFail.transform);
        app.offLine = Btn("offLine", t);
        FaceBokkLogin facebook = Btn("FaceBokkLogin", t).gameObject.AddComponent<FaceBokkLogin>();
        // The listener goes on the Button of the object that carries FaceBokkLogin, so a click
        // calls OnClickLogin on that same component.
        facebook.GetComponent<Button>().onClick.AddListener(facebook.OnClickLogin);
    }

    /// <summary>
    /// MenuScript goes on the Canvas itself and reaches every widget through its fields. The later
    /// sections build the select, prompt, Facebook, top-up and mini-game panels that its buttons
    /// refer to.
    /// </summary>
    public static void Menu()
    {
        Transform t = Node("Canvas").transform;
        MenuScript menu = t.gameObject.AddComponent<MenuScript>();
        menu.nicky = Label("nicky", t);
        menu.lv = Label("lv", t);
        menu.dia = Label("dia", t);
        menu.gold = Label("gold", t);
        menu.exp = Add<Image>("exp", t);
        menu.touxiang = Add<Image>("touxiang", t);
        menu.btnMydata = Btn("btnMydata", t);
        menu.btnAddDiamonds = Btn("btnAddDiamonds", t);
        menu.btnAddGold = Btn("btnAddGold", t);
        Btn("music", t).onClick.AddListener(() => AudioManager.Instance.ClickMusic());

        Transform game = Node("gamePanel", t).transform;
        menu.gamePanel = game.gameObject;
        // The scene names given to Go here match the names of builders in this document:
        // ScenesPlay.SelectSingle and SelectDouble, ScenesMenu.Store and Rank.
        Go("Single", game, "SelectSingle");
        Go("Double", game, "SelectDouble");
        // Online changes no scene. It opens selectPanel through OpenSelect, and its Animator is
        // stored as offLineModeAnim.
        Button online = Btn("Online", game);
        online.gameObject.AddComponent<CloseButton>();
        online.onClick.AddListener(menu.OpenSelect);
        menu.offLineModeAnim = online.gameObject.AddComponent<Animator>();
        Go("Store", game, "Store");
        Go("Rank", game, "Rank");
        menu.btnMini = Btn("Mini", game);
        // Its listener is added further down, once facebookUi exists. The lambda reads
        // menu.facebookUi only when the button is clicked.
        Button facebook = Btn("Facebook", game);
        Btn("Share", game).onClick.AddListener(() => FacebookManager.instance.Share());
        Btn("Invite", game).onClick.AddListener(() => FacebookManager.instance.AppInvite());

        Transform select = Node("selectPanel", t, false).transform;
        menu.selectPanel = select.gameObject;
        Btn("Back", select).onClick.AddListener(menu.CloseSelect);
        SliderCtrlDoubleHit stakes = Add<SliderCtrlDoubleHit>("Stakes", select);
        // Slider layout: items sit 3 units apart and move at speed 5. changeSize is 1.2 times
        // initSize in x and y, with z kept at 1. ExplainPanel, by contrast, keeps the two equal.
        stakes.objInterval = 3f;
        stakes.moveSpeed = 5f;
        stakes.changeSize = new Vector3(1.2f, 1.2f, 1f);
        stakes.initSize = Vector3.one;
        // i runs from 0 to 8 inclusive, which gives nine stake buttons named "0" to "8" under the
        // Stakes object. Each one switches to Network_connect.
        for (int i = 0; i <= 8; i++)
        {
            Go(i.ToString(), stakes.transform, "Network_connect");
        }
        stakes.btnLeftObj = Btn("Left", select).gameObject;
        // The left arrow is wired to RightMoveEvent and the right arrow to LeftMoveEvent, the same
        // pairing ExplainPanel uses. Keep the two alike when changing either.
        stakes.btnLeftObj.GetComponent<Button>().onClick.AddListener(stakes.RightMoveEvent);
        stakes.btnRightObj = Btn("Right", select).gameObject;
        stakes.btnRightObj.GetComponent<Button>().onClick.AddListener(stakes.LeftMoveEvent);

        Transform prompt = Node("promptUi", t, false).transform;
        menu.promptUi = prompt.gameObject;
        menu.understand = Btn("understand", prompt);
        menu.onceMore = Btn("onceMore", prompt);
        menu.promAnim = Add<Animator>("hand", prompt);
        menu.promAnim.Play("caozuotishi_donghua");

        Transform fb = Node("facebookUi", t, false).transform;
        menu.facebookUi = fb.gameObject;
        facebook.onClick.AddListener(() => menu.facebookUi.SetActive(true));
        menu.bindFacebook = Btn("bindFacebook", fb);
        menu.closeFacebook = Btn("closeFacebook", fb);

        menu.addDiamondsUi = PayPanel("addDiamondsUi", t, diamonds);
        menu.addGoldUi = PayPanel("addGoldUi", t, coins);
        menu.objMini = MiniPanel(t);
    }

    /// <summary>
    /// Builds the mini-game panel under parent: a spin section (ObjSpin) and a prize section
    /// (ObjPrize), both referenced by MiniGameManager, plus an Animator on the root stored as btn.
    /// It returns the root, which Menu keeps as objMini.
    /// </summary>
    static GameObject MiniPanel(Transform parent)
    {
        MiniGameManager mini = Add<MiniGameManager>("objMini", parent, false);
        Transform t = mini.transform;
        mini.btn = mini.gameObject.AddComponent<Animator>();
        mini.totationSpeed = 600f;
        mini.btnSpin = Btn("btnSpin", t);
        mini.btnPrize = Btn("btnPrize", t);
        mini.ObjSpin = Node("ObjSpin", t);
        mini.objRotarion = Add<Image>("objRotarion", mini.ObjSpin.transform).gameObject;
        mini.btnSpinCollect = Btn("btnSpinCollect", mini.ObjSpin.transform);
        mini.spinNumber = Label("spinNumber", mini.ObjSpin.transform);
        mini.ObjPrize = Node("ObjPrize", t);
        mini.btnPrizeCollect = Btn("btnPrizeCollect", mini.ObjPrize.transform);
        mini.ObjCloseCase = Add<Image>("ObjCloseCase", mini.ObjPrize.transform).gameObject;
        // Of the two case images, only ObjOpenCase gets false as the third argument, the same
        // argument this file gives its panels.
        mini.ObjOpenCase = Add<Image>("ObjOpenCase", mini.ObjPrize.transform, false).gameObject;
        mini.timePrize = Label("timePrize", mini.ObjPrize.transform);
        // Close runs after everything else, so the Close button is created after all the panel's
        // other children.
        Close(mini.gameObject);
        return mini.gameObject;
    }

    /// <summary>A top-up panel: Google Play buying with a button for each product.</summary>
    static GameObject PayPanel(string name, Transform parent, string[] products)
    {
        // name is the object that MenuScript or StoreManager points its field at. The panel gets
        // one button per id, in array order.
        GooglePlayPay pay = Add<GooglePlayPay>(name, parent, false);
        foreach (string id in products)
        {
            Button b = Btn(id, pay.transform);
            b.gameObject.AddComponent<BuyGold>();
            // foreach gives id a fresh variable on each pass (C# 5 and later), so each lambda
            // keeps its own product. For example, the button named coin_50000 calls
            // BuyProductID("coin_50000"), not the last id of the list.
            b.onClick.AddListener(() => pay.BuyProductID(id));
        }
        Close(pay.gameObject);
        return pay.gameObject;
    }

    static void Close(GameObject panel)
    {
        // Adds a button named Close as a child of panel, with a CloseSelfButton whose target is
        // that same panel. Callers run this after building the panel's contents.
        Btn("Close", panel.transform).gameObject.AddComponent<CloseSelfButton>().target = panel;
    }

    /// <summary>
    /// Navigation button: a Button carrying SwitchToScene with the target scene name. The Button is
    /// returned so a caller can add more to it.
    /// </summary>
    static Button Go(string name, Transform parent, string scene)
    {
        Button b = Btn(name, parent);
        b.gameObject.AddComponent<SwitchToScene>().sceneName = scene;
        return b;
    }

    /// <summary>
    /// Profile screen: RequestInfo shares the MyInfoUI object, and the labels are MyInfoUI fields.
    /// The exp bar is not a field but carries its own ExpSlider.
    /// </summary>
    public static void Network_ziji()
    {
        Transform t = Node("Canvas").transform;
        MyInfoUI info = Add<MyInfoUI>("MyInfo", t);
        info.gameObject.AddComponent<RequestInfo>();
        info.face = Add<Image>("face", info.transform);
        info.nickyName = Label("nickyName", info.transform);
        info.perWeek = Label("perWeek", info.transform);
        info.totalTimes = Label("totalTimes", info.transform);
        info.winRate = Label("winRate", info.transform);
        info.maxScore = Label("maxScore", info.transform);
        info.maxRound = Label("maxRound", info.transform);
        Add<Image>("exp", info.transform).gameObject.AddComponent<ExpSlider>();
        Go("Back", t, "Menu");
    }

    /// <summary>
    /// Store screen in three parts under the Canvas. StoreScript on Background holds the character
    /// and ball lists. StoreManager holds the explanation, top-up and purchase panels. AddProduct
    /// holds two lists and the prefabs it loads from Resources.
    /// </summary>
    public static void Store()
    {
        Transform root = Node("Canvas").transform;
        StoreScript store = Add<StoreScript>("Background", root);
        Transform t = store.transform;
        // One click clip is loaded here, and the same clip object is handed to every BuyBall
        // below.
        store.aud = GameStart.Clip("click");
        store.gNumber = Label("gNumber", t);

        SliderListCtrl characters = Add<SliderListCtrl>("CharacterList_txt", t);
        characters.transform.position = new Vector3(-2f, 2f, 0f);
        // Six character cells, A to F, each with a SliderCtrl set to the Character buy type. Only
        // C to F get the extra Image child; A and B are built without it.
        foreach (string c in new[] { "A", "B", "C", "D", "E", "F" })
        {
            Button cell = Btn(c, characters.transform);
            cell.gameObject.AddComponent<SliderCtrl>().bt = SliderCtrl.BuyType.Character;
            Label("LYN", cell.transform);
            if (c != "A" && c != "B")
            {
                Add<Image>("Image", cell.transform);
            }
        }
        Btn("jiantou", t);
        Btn("jiantou (1)", t);

        SliderListCtrl balls = Add<SliderListCtrl>("BulletList", t);
        // BulletList gets axis limits of -5 to 0, while CharacterList_txt keeps whatever
        // SliderListCtrl has by default. The two lists are placed at y = 2 and y = -2.
        balls.leftAxis = -5f;
        balls.rightAxis = 0f;
        balls.transform.position = new Vector3(0f, -2f, 0f);
        // Eight balls, ball0 to ball7. The object name, saveStr and sprite names all come from i.
        // For example, ball3 has saveStr "ball3", noBuySr from Blank("ball3_locked") and buySr
        // from Blank("ball3"), and each ball has gold set to 100.
        for (int i = 0; i < 8; i++)
        {
            BuyBall ball = Btn("ball" + i, balls.transform).gameObject.AddComponent<BuyBall>();
            ball.gameObject.AddComponent<SliderCtrl>();
            ball.saveStr = "ball" + i;
            ball.gold = 100;
            ball.aud = store.aud;
            ball.noBuySr = Blank("ball" + i + "_locked");
            ball.buySr = Blank("ball" + i);
            Add<Image>("qiu", ball.transform);
        }
        Btn("jiantou (3)", t);
        Btn("jiantou (2)", t);
        Btn("<", t);
        Btn("mai G", t);
        Btn("mai G (4)", t);
        Btn("mai G (5)", t);

        StoreManager manager = Add<StoreManager>("StoreManager", root);
        Transform m = manager.transform;
        manager.btnExplain = Btn("btnExplain", m);
        manager.btnAddDiamonds = Btn("btnAddDiamonds", m);
        manager.btnAddGold = Btn("btnAddGold", m);
        manager.objExplain = ExplainPanel(m);
        // The store's top-up panels reuse the menu's product lists under the names objAddDiamonds
        // and objAddGold.
        manager.objAddDiamonds = PayPanel("objAddDiamonds", m, diamonds);
        manager.objAddGold = PayPanel("objAddGold", m, coins);
        manager.pdAnim = Add<Animator>("pd", m);
        manager.btnPdDiamonds = Btn("btnPdDiamonds", manager.pdAnim.transform);
        manager.btnPdGold = Btn("btnPdGold", manager.pdAnim.transform);
        manager.dpAnim = Add<Animator>("dp", m);
        manager.btnDpDiamonds = Btn("btnDpDiamonds", manager.dpAnim.transform);
        manager.btnDpGold = Btn("btnDpGold", manager.dpAnim.transform);
        manager.objAvatarList = Node("AvatarList", m);
        manager.objBulletGoldList = Node("BulletGoldList", m);
        manager.objBulletDiamondList = Node("BulletDiamondList", m);
        manager.objCannonGOldList = Node("CannonGoldList", m);
        manager.objCannonDiamondList = Node("CannonDiamondList", m);

        AddProduct products = Add<AddProduct>("Products", root);
        products.roleList = Node("RoleList", products.transform).transform;
        products.ballList = Node("BallList", products.transform).transform;
        // Resources.Load gives null when no asset of that type exists at the path, which would
        // leave roleCell or ballCell null for AddProduct.
        products.roleCell = Resources.Load<GameObject>("Store/RoleCell");
        products.ballCell = Resources.Load<GameObject>("Store/BallCell");
    }

    /// <summary>The store's explanation: pages turned by a SliderListMx carousel.</summary>
    static GameObject ExplainPanel(Transform parent)
    {
        GameObject panel = Node("objExplain", parent, false);
        SliderListMx pages = Add<SliderListMx>("Pages", panel.transform);
        // Pages sit 11 units apart. changeSize equals initSize here, whereas the stakes slider in
        // Menu uses 1.2.
        pages.objInterval = 11f;
        pages.moveSpeed = 5f;
        pages.changeSize = pages.initSize = Vector3.one;
        // Three pages, page0 to page2, created as children of the carousel object.
        for (int i = 0; i < 3; i++)
        {
            Add<Image>("page" + i, pages.transform);
        }
        pages.btnLeftObj = Btn("Left", panel.transform).gameObject;
        pages.btnLeftObj.GetComponent<Button>().onClick.AddListener(pages.RightMoveEvent);
        pages.btnRightObj = Btn("Right", panel.transform).gameObject;
        pages.btnRightObj.GetComponent<Button>().onClick.AddListener(pages.LeftMoveEvent);
        Close(panel);
        return panel;
    }

    /// <summary>
    /// Ranking screen: RankUI, RequestRank and an Animator share one object. The four tab buttons
    /// and their four lists are RankUI fields, and both btnOnline and btnEndless call the same
    /// RequestRank.Request.
    /// </summary>
    public static void Rank()
    {
        Transform root = Node("Canvas").transform;
        RankUI rank = Add<RankUI>("Rank", root);
        Transform t = rank.transform;
        RequestRank request = rank.gameObject.AddComponent<RequestRank>();
        rank.btnAnim = rank.gameObject.AddComponent<Animator>();
        rank.VSTotalButton = Btn("VSTotalButton", t);
        rank.VSFriendButton = Btn("VSFriendButton", t);
        rank.SingleTotalButton = Btn("SingleTotalButton", t);
        rank.SingleFriendButton = Btn("SingleFriendButton", t);
        rank.VSTotal = Node("VSTotal", t);
        rank.VSFriend = Node("VSFriend", t);
        rank.SingleTotal = Node("SingleTotal", t);
        rank.SingleFriend = Node("SingleFriend", t);
        rank.btnOnline = Btn("btnOnline", t);
        rank.btnOnline.onClick.AddListener(request.Request);
        rank.btnEndless = Btn("btnEndless", t);
        rank.btnEndless.onClick.AddListener(request.Request);
        rank.btnPrompt = Btn("btnPrompt", t);
        rank.promptUi = Node("promptUi", t, false);
        Close(rank.promptUi);
        Go("Back", root, "Menu");
    }
}
