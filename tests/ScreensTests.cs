using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The screens of the start, login, menu, profile, store and ranking, through their builders and scripts.</summary>
public class ScreensTests
{
    /// <summary>Runs the action and returns what the game logged meanwhile.</summary>
    static string Logged(Action act)
    {
        // The previous writer is restored in finally, so a throwing action or a failed assert
        // inside it does not leave later tests logging into this discarded StringWriter.
        TextWriter was = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(was); }
        return log.ToString();
    }

    [Fact]
    public void Login_offline_reaches_the_menu_and_a_later_login_screen_keeps_one_NetManager()
    {
        Play.Boot(false);
        Play.ToScene("Network_menu");
        Assert.True(Active("conneting") || Active("connetFail"));
        // The instance is kept so that the reload below can show it is the same object, not a
        // second NetManager.
        NetManager net = NetManager.instance;
        Play.Click("offLine");
        Play.ToScene("Menu");
        Assert.True(GlobleData.isOffLineMode);

        SceneManager.LoadScene("Network_menu");
        Play.ToScene("Network_menu");
        Assert.Same(net, NetManager.instance);
        // UnityEngine.Object converts to false once destroyed, so this checks the kept manager is
        // still alive and not just the same reference.
        Assert.True(net);
        Assert.True(Active("NetManager") && Active("AudioManager") && Active("FacebookManager") && Active("WWWCharacter"));
    }

    [Fact]
    public void Menu_shows_user_data_tip_once_with_replay_panels_and_offline_grey_out()
    {
        // Level exp 30 of 120 gives the expected exp bar fill of 30 / 120 = 0.25, checked to three
        // decimals.
        Menu(false, new UserData { user_nickyName = "Tester", user_gold = 1234, user_diamond = 56, user_level = 3, user_exp = 30, user_level_exp = 120 });
        Assert.Equal("Tester", Get<Text>("Canvas/nicky").text);
        Assert.Equal("1234", Get<Text>("Canvas/gold").text);
        Assert.Equal("56", Get<Text>("Canvas/dia").text);
        Assert.Equal("3", Get<Text>("Canvas/lv").text);
        Assert.Equal(0.25f, Get<Image>("Canvas/exp").fillAmount, 3);

        // Offline: the online button is greyed out and disabled, so the select panel stays shut.
        ConsolePlayer.Frame();
        // Offline, the Online button's animator sits in its grey state and the Button component is
        // disabled; OpenSelect is then called directly, because a click would not reach it.
        Assert.True(Get<Animator>("gamePanel/Online").GetCurrentAnimatorStateInfo(0).IsName("UI_huise_bianan"));
        Assert.False(Get<Button>("gamePanel/Online").enabled);
        MenuScript.instance.OpenSelect();
        Assert.False(Active("selectPanel"));

        // First run: the tip shows; its replay restarts the hand animation once it has played out.
        Animator hand = Get<Animator>("promptUi/hand");
        // After 1.2 s the hand animation has played at least once (normalizedTime >= 1); onceMore
        // must bring it back below 1.
        ConsolePlayer.Seconds(1.2f);
        Assert.True(hand.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1);
        Play.Click("onceMore");
        Assert.True(hand.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);
        Play.Click("understand");
        Assert.False(Active("promptUi"));

        // Each pair is a menu button and the panel it opens; every panel closes through its own
        // Close child.
        foreach (string[] p in new[] { new[] { "btnAddGold", "addGoldUi" }, new[] { "btnAddDiamonds", "addDiamondsUi" }, new[] { "Mini", "objMini" } })
        {
            Play.Click(p[0]);
            Assert.True(Active(p[1]), p[1]);
            Play.Click(p[1] + "/Close");
            Assert.False(Active(p[1]), p[1]);
        }
        Play.Click("Facebook");
        Assert.True(Active("facebookUi"));
        Play.Click("closeFacebook");
        Assert.False(Active("facebookUi"));

        // A later visit: no tip.
        Play.Click("gamePanel/Rank");
        Play.ToScene("Rank");
        Play.Click("Back");
        Play.ToScene("Menu");
        Assert.False(Active("promptUi"));
        // The Single button leads to the single-player select screen.
        Play.Click("gamePanel/Single");
        Play.ToScene("SelectSingle");
    }

    [Fact]
    public void Menu_online_opens_the_select_panel_and_the_stake_carousel()
    {
        Menu(true);
        Assert.False(GlobleData.isOffLineMode);

        Play.Click("Online");
        Assert.True(Active("selectPanel"));
        Assert.False(Active("gamePanel"));
        // Clicking Online also switches the game to net mode before any stake is picked.
        Assert.Equal(NetGameMode.Net, GlobleData.netMode);
        Transform stakes = Play.Find("Stakes").transform;
        ConsolePlayer.Frames(120);
        // The centred stake sits at x 0, checked to one decimal after 120 frames of sliding; at
        // stake 0 the Left button is hidden.
        Assert.Equal(0f, stakes.Find("0").position.x, 1);
        Assert.False(Active("selectPanel/Left"));
        Play.Click("selectPanel/Right");
        ConsolePlayer.Frames(120);
        Assert.Equal(0f, stakes.Find("1").position.x, 1);
        // Swipes: under 600 px one step, up to 1400 px two, more jumps to an end.
        foreach (string swipe in new[] { "800 100 3", "500 100 4", "1600 100 8", "0 1500 0", "1000 100 2", "100 1000 0" })
        {
            // Each entry holds two drag arguments and the stake expected at the centre afterwards.
            // Starting from stake 1, the centre moves to 3 (two steps), 4 (one), 8 (jump to the
            // end), 0 (jump from the far end), 2 (two steps), then back to 0.
            string[] x = swipe.Split(' ');
            ConsolePlayer.Execute("drag Stakes " + x[0] + " " + x[1], new StringWriter());
            ConsolePlayer.Frames(120);
            Assert.Equal(0f, stakes.Find(x[2]).position.x, 1);
            // At an end only that side's button hides, also after a jump from the other end.
            Assert.Equal(x[2] != "0", Active("selectPanel/Left"));
            Assert.Equal(x[2] != "8", Active("selectPanel/Right"));
        }

        // A stake above the player's gold opens the add-gold panel; one below it goes to matching.
        GlobleData.userData.user_gold = 600;
        // With 600 gold, stake 1 is too dear, so the add-gold panel opens; the site number is
        // still set to One.
        Play.Click("Stakes/1");
        Assert.True(Active("addGoldUi"));
        Assert.Equal(GoldSite.One, GlobleData.siteNumber);
        Play.Click("Stakes/0");
        // Stake 0 is affordable and leads to the matching screen, setting site Zreo.
        Play.ToScene("Network_connect");
        Assert.Equal(GoldSite.Zreo, GlobleData.siteNumber);
    }

    [Fact]
    public void Store_carousels_unlock_ball_buy_and_select_gold_top_up_and_back()
    {
        Menu(false);
        // Character C and ball 3 are marked as not owned, so the buy paths below start from the
        // same state whatever earlier tests stored.
        PlayerPrefs.SetInt("C", 0);
        PlayerPrefs.SetInt("ball3", 0);
        Play.Click("gamePanel/Store");
        Play.ToScene("Store");
        Assert.Equal("0", Get<Text>("gNumber").text);
        Assert.Equal(GlobleData.name_3, Get<Text>("CharacterList_txt/D/LYN").text);

        Transform list = Play.Find("CharacterList_txt").transform;
        // In the role list, one click of jiantou (1) moves it to x -4, and two clicks of jiantou
        // end at -8.
        Play.Click("jiantou (1)");
        Assert.Equal(-4f, list.position.x, 3);
        Play.Click("jiantou");
        Play.Click("jiantou");
        Assert.Equal(-8f, list.position.x, 3);

        Image c = Get<Image>("CharacterList_txt/C/Image");
        Assert.NotSame(GlobleData.face_2_normal, c.sprite);
        // Clicking the locked character C swaps in its normal face and stores 1 under the "C" key.
        Play.Click("CharacterList_txt/C");
        Assert.Same(GlobleData.face_2_normal, c.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("C"));

        Transform balls = Play.Find("BulletList").transform;
        Play.Click("jiantou (2)");
        Assert.Equal(-1f, balls.position.x, 3);
        // The ball arrows step between x 0 and -5 and wrap at either end.
        Play.Click("jiantou (3)");
        Assert.Equal(0f, balls.position.x, 3);
        Play.Click("jiantou (3)");
        Assert.Equal(-5f, balls.position.x, 3);
        Assert.Equal(-2f, balls.position.y, 3);
        Play.Click("jiantou (3)");
        Play.Click("jiantou (2)");
        Assert.Equal(-5f, balls.position.x, 3);

        // Ball 3 is not owned and costs 100: too little gold, then a top-up, then a buy that selects it.
        Image qiu = Get<Image>("BulletList/ball3/qiu");
        Assert.Equal("ball3_locked", qiu.sprite.name);
        // With 0 gold the 100-gold ball stays locked; one "mai G" top-up adds 200, so the buy
        // leaves 200 - 100 = 100.
        Play.Click("BulletList/ball3");
        Assert.Equal("ball3_locked", qiu.sprite.name);
        Play.Click("mai G");
        Assert.Equal("200", Get<Text>("gNumber").text);
        Play.Click("BulletList/ball3");
        Assert.Equal("ball3", qiu.sprite.name);
        Assert.Equal("100", Get<Text>("gNumber").text);
        Assert.Equal("ball3", PlayerPrefs.GetString("NowBall"));
        // The selected ball is tinted (1, 0.5, 1); choosing ball 5 moves the selection, points its
        // buySr at GlobleData.ballSp and turns ball 3 back to white.
        Assert.Equal(new Color(1f, 0.5f, 1f, 1f), Get<Image>("BulletList/ball3").color);
        Play.Click("BulletList/ball5");
        Assert.Equal("ball5", PlayerPrefs.GetString("NowBall"));
        Assert.Same(GlobleData.ballSp, Get<BuyBall>("BulletList/ball5").buySr);
        Assert.Equal(Color.white, Get<Image>("BulletList/ball3").color);
        // These two top-ups take the gold from 100 to 1500.
        Play.Click("mai G (4)");
        Play.Click("mai G (5)");
        Assert.Equal("1500", Get<Text>("gNumber").text);

        Play.Click("<");
        Play.ToScene("Menu");
    }

    [Fact]
    public void AddProd_puts_a_role_or_ball_cell_under_its_list()
    {
        Menu(false);
        Play.Click("gamePanel/Store");
        Play.ToScene("Store");
        // Roles go under roleList and balls under ballList, in the order they are added, so child
        // 1 of ballList is the second ball, "Blue".
        AddProduct products = Get<AddProduct>("Products");
        products.AddProd(AddProduct.ProductType.Role, 300, GlobleData.face_1_normal, GlobleData.name_1);
        products.AddProd(AddProduct.ProductType.Ball, 50, GlobleData.face_0_xiaobingN, "Red");
        products.AddProd(AddProduct.ProductType.Ball, 80, GlobleData.face_0_xiaobingH, "Blue");
        Assert.Equal(1, products.roleList.childCount);
        Assert.Equal(2, products.ballList.childCount);
        Transform role = products.roleList.GetChild(0);
        Assert.Equal(GlobleData.name_1, role.Find("name").GetComponent<Text>().text);
        Assert.Equal("300", role.Find("price").GetComponent<Text>().text);
        Assert.Same(GlobleData.face_1_normal, role.Find("face").GetComponent<Image>().sprite);
        Transform ball = products.ballList.GetChild(1);
        Assert.Equal("Blue", ball.Find("name").GetComponent<Text>().text);
        Assert.Equal("80", ball.Find("price").GetComponent<Text>().text);
        // The cell's own name is used in the BallList path to reach its face object.
        Assert.True(Active("BallList/" + ball.name + "/face"));
    }

    [Fact]
    public void Rank_tabs_show_one_panel_each_and_prompt_opens()
    {
        Menu(false);
        Play.Click("gamePanel/Rank");
        Play.ToScene("Rank");
        // The first pass checks the default VSTotal tab without a click. Each later pass clicks
        // one tab button, then checks that only that panel is active and that only its button is
        // white while the rest are grey at 0.5.
        foreach (string shown in new[] { "VSTotal", "SingleFriend", "VSFriend", "SingleTotal" })
        {
            if (shown != "VSTotal")
            {
                Play.Click(shown + "Button");
            }
            foreach (string tab in new[] { "VSTotal", "VSFriend", "SingleTotal", "SingleFriend" })
            {
                Assert.Equal(tab == shown, Active("Rank/" + tab));
                Assert.Equal(tab == shown ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1f), Get<Image>(tab + "Button").color);
            }
        }
        // The two buttons start the Rank animator states named here; the names are kept exactly as
        // the animator uses them.
        Play.Click("btnEndless");
        Assert.True(Get<Animator>("Canvas/Rank").GetCurrentAnimatorStateInfo(0).IsName("lianji_up"));
        Play.Click("btnOnline");
        Assert.True(Get<Animator>("Canvas/Rank").GetCurrentAnimatorStateInfo(0).IsName("wujin_UP"));
        Play.Click("btnPrompt");
        Assert.True(Active("Rank/promptUi"));
        Play.Click("Rank/promptUi/Close");
        Assert.False(Active("Rank/promptUi"));
    }

    [Fact]
    public void Mini_game_spins_to_a_sector_and_opens_the_prize()
    {
        Menu(false);
        Play.Click("Mini");
        Animator anim = Get<Animator>("objMini");
        Play.Click("btnSpin");
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("UI_choujiang_zhuanpan"));
        // While the wheel turns, the collect button stays disabled; Until steps frames until the
        // spin re-enables it with a sector from 1 to 6.
        Play.Click("btnSpinCollect");
        MiniGameManager mini = Get<MiniGameManager>("objMini");
        Button collect = mini.btnSpinCollect;
        Assert.False(collect.enabled);
        Play.Until(() => collect.enabled);
        Assert.InRange(mini.numberDemo, 1, 6);
        // Sector n stops 40 to 80 degrees short of n * 60, within a degree.
        float off = ((mini.objRotarion.transform.eulerAngles.z - mini.numberDemo * 60 + 60) % 360 + 540) % 360 - 180;
        Assert.InRange(off, -21f, 21f);

        Play.Click("btnPrize");
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("UI_choujiang_lingjiang"));
        Play.Click("btnPrizeCollect");
        Assert.True(Active("ObjOpenCase"));
        Assert.False(Active("ObjCloseCase"));
        // After the prize is collected, the open case shows and the collect button stays disabled.
        Assert.False(mini.btnPrizeCollect.enabled);
    }

    [Fact]
    public void Google_play_buy_ends_unpaid()
    {
        Menu(false);
        Play.Click("btnAddGold");
        // The extra frame lets the add-gold panel come up before its product is clicked.
        ConsolePlayer.Frame();
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'coin_100000', PurchaseFailureReason: PaymentDeclined", Logged(() => Play.Click("addGoldUi/coin_100000")));
        Play.Click("addGoldUi/Close");
        Play.Click("btnAddDiamonds");
        // The diamond purchase fails the same way; only the product part of its log line is
        // checked.
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'diamond_25'", Logged(() => Play.Click("addDiamondsUi/diamond_25")));
    }

    [Fact]
    public void Facebook_inits_at_start_and_shares()
    {
        Menu(false);
        // Facebook is already initialised once the menu shows, with no extra step.
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.Contains("ShareLink success!", Logged(() => Play.Click("Share")));
    }

    [Fact]
    public void Audio_music_follows_the_screen_one_shots_are_not_stacked_and_the_music_state_lasts()
    {
        Menu(false);
        AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
        // Two seconds let the music switch to the menu clip before it is checked.
        ConsolePlayer.Seconds(2f);
        Assert.Equal("menu", music.clip.name);
        Play.Click("gamePanel/Store");
        Play.ToScene("Store");
        Assert.Equal("store", music.clip.name);
        // One-shots: the same clip twice within the 0.1 s window plays once.
        int shots = music.oneShots.Count;
        // This first click runs without a frame, so it and the next click land in the same 0.1 s
        // window and only one click sound is added.
        ConsolePlayer.Execute("click jiantou (1)", new StringWriter());
        Play.Click("jiantou (1)");
        Assert.Equal(shots + 1, music.oneShots.Count);
        // After 0.2 s the window has passed, so this click plays again; both recorded one-shots
        // are "click".
        ConsolePlayer.Seconds(0.2f);
        Play.Click("jiantou (1)");
        Assert.Equal(new[] { "click", "click" }, music.oneShots.GetRange(shots, 2));
        Play.Click("<");
        Play.ToScene("Menu");
        ConsolePlayer.Seconds(2f);
        Assert.Equal("menu", music.clip.name);

        Assert.False(AudioListener.pause);
        // The music button toggles the global AudioListener pause both ways.
        Play.Click("music");
        Assert.True(AudioListener.pause);
        Play.Click("music");
        Assert.False(AudioListener.pause);

        // The first run stores the music as on; a later run with it stored off starts silent.
        Assert.True(music.enabled);
        Assert.Equal((int)AudioState.Open, PlayerPrefs.GetInt("MusicState"));
        PlayerPrefs.SetInt("MusicState", (int)AudioState.Close);
        PlayerPrefs.Save();
        // The game is reset but the data folder is kept, so the next boot reads the stored off
        // state; two frames let AudioManager apply it.
        string folder = ConsolePlayer.DataFolder;
        ConsolePlayer.Reset();
        ConsolePlayer.DataFolder = folder;
        GameStart.Boot();
        ConsolePlayer.Frames(2);
        Assert.False(AudioManager.Instance.GetComponent<AudioSource>().enabled);
    }

    [Fact]
    public void Store_explain_pages_turn_again_after_the_panel_closed_mid_slide()
    {
        Menu(true);
        // The store screen's panels start once the catalog's pictures are saved.
        Play.Live(() => Array.TrueForAll(new[] { "AvatarInfo", "BulletDiamondInfo", "BulletGoldInfo", "CannonDiamondInfo", "CannonGoldInfo" },
            k => Directory.Exists(WWWCharacter.instance.GetImagePath(k))));
        Play.Click("gamePanel/Store");
        Play.ToScene("Store");
        // The page slide is interrupted: the panel is closed 5 frames into it. On reopening, page
        // 1 must be back at x 0, and a new slide must finish on page 2, with only the Left arrow
        // still shown.
        Play.Click("btnExplain");
        Play.Click("objExplain/Right");
        ConsolePlayer.Frames(5);
        Play.Click("objExplain/Close");
        Play.Click("btnExplain");
        Assert.Equal(0f, Play.Find("Pages/page1").transform.localPosition.x, 3);
        Play.Click("objExplain/Right");
        ConsolePlayer.Seconds(3f);
        Assert.Equal(0f, Play.Find("Pages/page2").transform.localPosition.x, 1);
        Assert.False(Active("objExplain/Right"));
        Assert.True(Active("objExplain/Left"));
    }
}
