/*
 * Tests the menu, select and game-over screens offline and online by clicking named UI objects and
 * checking GlobleData, PlayerPrefs and on-screen text. Online tests connect with Menu(true) and
 * queue a Peer, a second logged-in client, for the same stake, then play the other player through
 * it. Peer.Send pushes that player's moves into the game, and Take and WaitFor read the packets
 * the game sent. ToSelect carries a test from the menu through matching into NETwork_Select, and
 * ToMatch carries it on into Network_double. Each Peer is held in a using block, so it is disposed
 * when its test ends.
 */
using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// The select and game-over screens, and the online match, select and game over against the server
/// stand-in with a scripted peer as the other player, through their builders and scripts.
/// </summary>
public class LobbyTests
{
    static GameManger GM { get { return GameManger.instance; } }

    /// <summary>The body of the peer's next packet of that name (the game sent it during the last frames).</summary>
    static JsonData Take(Peer peer, string name)
    {
        // WaitFor yields null when no such packet came, which the next line turns into a failure
        // naming the packet.
        string body = peer.WaitFor(name);
        Assert.True(body != null, "the peer got no " + name);
        return JsonMapper.ToObject(body);
    }

    /// <summary>
    /// roleId is kept as a string; it is parsed so it can be compared with the numeric ids in the
    /// server's JSON.
    /// </summary>
    static int MyId { get { return int.Parse(PlayerData.roleId); } }

    static Peer Queued(int stake)
    {
        Peer peer = new Peer();
        // The login name gets twelve hex digits of a new GUID, so each peer logs in under a fresh
        // name.
        peer.Login("peer-" + Guid.NewGuid().ToString("N").Substring(0, 12));
        // The match request carries the stake, e.g. Queued(500) sends {"gold":500}, and must equal
        // this game's stake for the two to be paired.
        peer.Send("match", "{\"gold\":" + stake + "}");
        return peer;
    }

    /// <summary>Picks the stake in the menu's select panel (0: 500, 1: 1000, 2: 5000): the match screen opens.</summary>
    static void MatchAt(int button)
    {
        // The Online button is clicked only while it is shown, so the helper also works when the
        // stake panel is already open.
        if (Active("gamePanel/Online"))
        {
            Play.Click("gamePanel/Online");
        }
        Play.Click("Stakes/" + button);
        Play.ToScene("Network_connect");
    }

    /// <summary>The peer queues, then this game: the server makes this game the first mover (the host) or not.</summary>
    static Peer ToSelect(int button, int stake, bool host)
    {
        Menu(true);
        // FirstQueued is set before anyone queues; the select test then checks that
        // GlobleData.isHost equals host.
        Play.FirstQueued = !host;
        Peer peer = Queued(stake);
        MatchAt(button);
        // The select scene is only awaited once the connect screen shows matchSuccess.
        Play.Live(() => Active("matchSuccess"));
        Play.ToScene("NETwork_Select");
        return peer;
    }

    /// <summary>Single select from the menu: Ready, then the match once the red draw is over.</summary>
    static void SingleMatch()
    {
        Play.Click("Single");
        Play.ToScene("SelectSingle");
        Play.Click("Blue/Ready");
        Play.ToScene("MainSingle");
        // Sixty frames after the load let the match start before the caller acts.
        ConsolePlayer.Frames(60);
    }

    static void DoubleMatch()
    {
        Play.Click("Double");
        Play.ToScene("SelectDouble");
        Play.Click("Blue/Ready");
        Play.Click("Red/Ready");
        Play.ToScene("MainDouble");
        ConsolePlayer.Frames(60);
    }

    /// <summary>A block reaches blue's base with this score: the single game over opens over the board.</summary>
    static void SingleLoss(int score)
    {
        // The score is set before Win so the game over shows it; Win is given the camp whose base
        // was reached, here blue's at y -4.
        GM.socre = score;
        GM.Win(Camp.Blue, new Vector2(0, -4));
        Play.Until(() => Active("GameOver/Reborn"));
    }

    [Fact]
    public void Single_select_picks_blue_draws_red_and_reaches_the_match_and_an_offline_game_over_stays()
    {
        Menu(false);
        Play.Click("Single");
        Play.ToScene("SelectSingle");
        // Before any click the blue slider shows Sylphyn and the face_5_normal portrait.
        Assert.Equal("Sylphyn", Text("Blue/FaceSlider/Reticence/Text"));
        Assert.Same(GlobleData.face_5_normal, Get<Image>("Blue/FaceSlider/Sister/touxiang (1)").sprite);
        Transform slider = Play.Find("Blue/FaceSlider").transform;

        Play.Click("Blue/Right");
        Assert.Equal(Character.Yandere, GlobleData.blueCharacter);
        // Each step moves the slider 600 units: Right to -300, then two Lefts to -900 and -1500.
        Assert.Equal(-300f, slider.position.x);
        Play.Click("Blue/Left");
        Play.Click("Blue/Left");
        Assert.Equal(Character.Sister, GlobleData.blueCharacter);
        Assert.Equal(-1500f, slider.position.x);

        Play.Click("Blue/Ready");
        Assert.True(Get<Image>("Blue/heise").enabled);
        Play.Until(() => Get<Animator>("Canvas").enabled);
        string red = "";
        Sprite none = null;
        // GetCharacter fills the name through its ref argument; one unused sprite variable takes
        // all four sprite outputs.
        GlobleData.GetCharacter(Camp.Red, ref red, ref none, ref none, ref none, ref none);
        Assert.Equal(red, Text("Red/touxiang/Text (1)"));
        // While the red draw plays, the game stays in SelectSingle; it moves to MainSingle only
        // afterwards.
        Assert.Equal("SelectSingle", Play.Scene);
        Play.ToScene("MainSingle");
        Assert.True(Active("BlueCharacter/Sister"));

        // Offline there is no server to take the best score: the game over stays on the board.
        ConsolePlayer.Frames(60);
        SingleLoss(4);
        ConsolePlayer.Frames(30);
        Assert.Equal("MainSingle", Play.Scene);
        Assert.Equal("4", Text("WinColor/Num"));
    }

    [Fact]
    public void Two_player_select_readies_both_sides_shows_the_first_mover_and_reaches_the_match()
    {
        Menu(false);
        Play.Click("Double");
        Play.ToScene("SelectDouble");
        // Neither the first-mover arrow nor either side's line shows before both sides are ready.
        Assert.False(Active("Select/array"));
        Assert.False(Active("blueline") || Active("redline"));
        Play.Click("Blue/Right");
        Play.Click("Red/Right");
        Assert.Equal(Character.Yandere, GlobleData.blueCharacter);
        Assert.Equal(Character.Sister, GlobleData.redCharacter);
        Assert.Equal(1500f, Play.Find("Red/FaceSlider").transform.position.x);
        Play.Click("Red/Left");
        Play.Click("Red/Left");
        Assert.Equal(Character.Yandere, GlobleData.redCharacter);

        Play.Click("Blue/Ready");
        ConsolePlayer.Frames(120);
        // One side ready is not enough: 120 frames later the arrow is still hidden.
        Assert.False(Active("Select/array"));
        Play.Click("Red/Ready");
        Assert.True(Get<Image>("Red/heise").enabled);
        Play.Until(() => Active("blueline") || Active("redline"));
        Assert.True(Active("Select/array"));
        // Exactly the line of GlobleData.firstCamp shows, and the match opens with that side to
        // shoot.
        Assert.Equal(GlobleData.firstCamp == Camp.Blue, Active("blueline"));
        Assert.Equal(GlobleData.firstCamp == Camp.Red, Active("redline"));
        Play.ToScene("MainDouble");
        Assert.True(Active("BlueCharacter/Yandere"));
        Assert.True(Active("RedCharacter/Yandere"));
        Play.Until(() => GM.state == (GlobleData.firstCamp == Camp.Blue ? GameManger.GameState.BlueBullet : GameManger.GameState.RedBullet));
    }

    [Fact]
    public void Single_game_over_keeps_the_best_score_revives_reports_it_online_and_goes_to_menu_or_restart()
    {
        Menu(true);
        SingleMatch();
        SingleLoss(7);
        Assert.Equal("7", Text("WinColor/Num"));
        Assert.Equal("7", Text("WinColor/BestNum"));
        // The single game over stops time (timeScale 0); Reborn sets it back to 1 and clears
        // isOver.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GM.isOver);

        Play.Click("GameOver/Reborn");
        Play.Until(() => !Active("GameOver"));
        Assert.Equal("MainSingle", Play.Scene);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GM.isOver);

        SingleLoss(3);
        Assert.Equal("3", Text("WinColor/Num"));
        // A lower second score (3) leaves the best at 7, both on screen and in PlayerPrefs
        // "score".
        Assert.Equal("7", Text("WinColor/BestNum"));
        Assert.Equal(7, PlayerPrefs.GetInt("score"));

        // The server took the best score (report_endless_req): the menu's role refresh brings it back.
        Play.Click("GameOver/Menu");
        Play.ToScene("Menu");
        // The best score comes back in user_high_score only after the menu refreshes the role from
        // the server.
        Play.Live(() => GlobleData.userData.user_high_score == 7);

        SingleMatch();
        SingleLoss(1);
        Play.Click("GameOver/Restart");
        Play.ToScene("SelectSingle");
    }

    static void ShowsWinner(Camp camp)
    {
        string name = "";
        Sprite normal = null, combo = null, dangerous = null, success = null;
        // Reads the camp's character name and success sprite, which the winner panel must show.
        GlobleData.GetCharacter(camp, ref name, ref normal, ref combo, ref dangerous, ref success);
        Assert.Equal(name, Text("WinColor/WinName"));
        Assert.Same(success, Get<Image>("WinColor/WinCharacter").sprite);
    }

    [Fact]
    public void Two_player_game_over_shows_the_winner_and_goes_to_restart_or_menu()
    {
        Menu(false);
        DoubleMatch();
        GM.Win(Camp.Red, Vector2.zero);
        Play.ToScene("GameOver");
        GameOverScript over = Get<GameOverScript>("GameOver");
        // Red's base was reached: blue's character is shown as the winner.
        ShowsWinner(Camp.Blue);
        // The winner frame uses the game over's blue sprite when red's base was reached, and its
        // red sprite when blue's was.
        Assert.Same(over.blue, Get<Image>("WinColor/beijingkuang").sprite);
        Assert.True(Active("GameOver/win"));
        Assert.False(Active("GameOver/fail"));

        Play.Click("GameOver/Restart");
        Play.ToScene("SelectDouble");
        // One Left from the default leaves blue on Sister, which is checked after the second game.
        Play.Click("Blue/Left");
        Play.Click("Blue/Ready");
        Play.Click("Red/Ready");
        Play.ToScene("MainDouble");
        ConsolePlayer.Frames(60);
        GM.Win(Camp.Blue, Vector2.zero);
        Play.ToScene("GameOver");
        Assert.Equal(Character.Sister, GlobleData.blueCharacter);
        ShowsWinner(Camp.Red);
        Assert.Same(Get<GameOverScript>("GameOver").red, Get<Image>("WinColor/beijingkuang").sprite);
        Assert.True(Active("GameOver/fail"));
        Assert.False(Active("GameOver/win"));
        Play.Click("GameOver/Menu");
        Play.ToScene("Menu");
    }

    [Fact]
    public void Online_match_fails_when_the_stake_is_not_covered_and_rematches()
    {
        Menu(true);
        GlobleData.netMode = NetGameMode.Net;
        // GoldSite.Three is a stake this account cannot cover, so matching fails at once without
        // queuing.
        GlobleData.siteNumber = GoldSite.Three;
        SceneManager.LoadScene("Network_connect");
        Play.ToScene("Network_connect");
        Play.Live(() => Active("matchFail"));
        Assert.False(Active("matching"));
        Assert.False(Active("matchSuccess"));
        Assert.True(Active("MatchView/cancel"));

        using (Peer peer = Queued(500))
        {
            // The peer queued at 500 and the game is switched to GoldSite.Zreo before rematching,
            // so the two are paired and maxGold is 500.
            GlobleData.siteNumber = GoldSite.Zreo;
            Play.Click("reMatch");
            Assert.False(Active("matchFail"));
            Play.Live(() => Active("matchSuccess"));
            Assert.False(Active("MatchView/cancel"));
            Play.ToScene("NETwork_Select");
            Assert.Equal(500, GlobleData.onlineGame.maxGold);
        }
    }

    [Fact]
    public void Online_match_cancel_leaves_the_queue_and_a_match_shows_the_room_and_the_first_mover()
    {
        Menu(true);
        MatchAt(1);
        Assert.True(Active("matching"));
        ConsolePlayer.Frames(30);
        // The menu's role request goes after match_cancel: once it is answered, the cancel was taken.
        UserData before = GlobleData.userData;
        Play.Click("MatchView/cancel");
        Play.ToScene("Menu");
        Play.Live(() => GlobleData.userData != before);

        using (Peer peer = Queued(1000))
        {
            // The peer gets no match_rsp within the wait, so the cancelled game is no longer in
            // the queue.
            string early = peer.WaitFor("match_rsp", 1000);
            Assert.True(early == null, early);
            MatchAt(1);
            Play.Live(() => Active("matchSuccess") && Text("aID") != "");
            Assert.False(Active("matching"));
            JsonData rsp = JsonMapper.ToObject(peer.WaitFor("match_rsp"));
            // The server's random_number names the first mover: when it is this player's id, this
            // game hosts and blue moves first.
            bool first = (int)rsp["random_number"] == MyId;
            Assert.Equal(first, GlobleData.isHost);
            Assert.Equal(first ? Camp.Blue : Camp.Red, GlobleData.firstCamp);
            // This player is always blueData and the peer redData, whichever side moves first.
            Assert.Equal(MyId, GlobleData.onlineGame.blueData.user_roleId);
            Assert.Equal(peer.RoleId, GlobleData.onlineGame.redData.user_roleId);
            Assert.Equal(peer.RoleId.ToString(), Text("aID"));
            Assert.Equal(PlayerData.roleId, Text("bID"));
            Play.ToScene("NETwork_Select");
        }
    }

    [Theory, InlineData(true), InlineData(false)]
    public void Online_select_shows_the_other_sides_moves_its_clock_readies_this_side_and_the_first_mover_enters_the_match(bool host)
    {
        using (Peer peer = ToSelect(2, 5000, host))
        {
            Assert.Equal(host, GlobleData.isHost);
            Assert.Equal(GlobleData.onlineGame.redData.user_nickyname, Text("redName"));
            // Starting gold is 10000; the 5000 stake shows as "-5000" until the ready clip takes
            // it off.
            Assert.Equal("10000", Text("blueGold"));
            Assert.Equal("-5000", Text("blueReduceGold"));
            Assert.Equal("Merry", Text("redRoleText"));

            Play.Click("Blue/Right");
            Assert.Equal("Isabella", Text("blueRoleText"));
            // Each Left or Right click sends the peer a select_transfer carrying "left" or
            // "right", one packet per click.
            Assert.Equal("right", (string)Take(peer, "select_transfer")["action"]);
            Play.Click("Blue/Left");
            Play.Click("Blue/Left");
            Assert.Equal("Natalya", Text("blueRoleText"));
            Assert.Equal("left", (string)Take(peer, "select_transfer")["action"]);
            Assert.Equal("left", (string)Take(peer, "select_transfer")["action"]);
            Assert.Same(GlobleData.face_5_normal, Get<Image>("blueRoleImage").sprite);

            // The peer's moves step the red side: one left gives Natalya, then two rights give
            // Isabella.
            peer.Send("select_transfer", "{\"action\":\"left\"}");
            Play.Live(() => Text("redRoleText") == "Natalya");
            peer.Send("select_transfer", "{\"action\":\"right\"}");
            peer.Send("select_transfer", "{\"action\":\"right\"}");
            Play.Live(() => Text("redRoleText") == "Isabella");
            peer.Send("select_transfer", "{\"action\":\"ready\"}");
            Play.Live(() => Active("redReadyChange"));
            Assert.False(Get<Animator>("redClock").enabled);

            // Nobody clicks Ready: the select clock readies this side at 10 s, and the ready clip takes the stake off the shown gold.
            Assert.False(Active("blueReadyChange"));
            // The select clock readies blue on its own after 10 s (600 frames at most); this sends
            // "ready" to the peer.
            Play.Until(() => Active("blueReadyChange"), 600);
            Assert.True(Active("blueReadDiamonds"));
            Assert.False(Get<Animator>("blueClock").enabled);
            Assert.Equal("ready", (string)Take(peer, "select_transfer")["action"]);
            Play.Until(() => !Active("blueReduceGold"), 120);
            // After the ready clip the shown gold is 10000 - 5000 = 5000.
            Assert.Equal("5000", Text("blueGold"));

            Play.Until(() => Get<Animator>("pointer").enabled);
            Assert.True(Active("pointer/arra"));
            // After the clicks blue is Sister, and the peer's moves left red on Yandere.
            Assert.Equal(Character.Sister, GlobleData.blueCharacter);
            Assert.Equal(Character.Yandere, GlobleData.redCharacter);
            if (host)
            {
                // The first mover hosts: it waits for the guest to enter play.
                ConsolePlayer.Frames(120);
                Assert.Equal("NETwork_Select", Play.Scene);
                peer.Send("select_transfer", "{\"msgName\":\"enterplay\"}");
                Play.Live(() => Play.Scene == "Network_double");
            }
            else
            {
                Play.ToScene("Network_double");
                // The guest enters the match first and sends its own "enterplay" to the host.
                Assert.Equal("enterplay", (string)Take(peer, "select_transfer")["msgName"]);
            }
            ConsolePlayer.Frames(3);
            Assert.True(Active("RedCharacter/Yandere"));
            Assert.True(Active("BlueCharacter/Sister"));
        }
    }

    /// <summary>Both sides ready in the online select; the host waits for the other's "enterplay", then both play.</summary>
    static void ToMatch(Peer peer)
    {
        Play.Click("Blue/Ready");
        peer.Send("select_transfer", "{\"action\":\"ready\"}");
        Play.Live(() => Active("redReadyChange"));
        Play.Until(() => Get<Animator>("pointer").enabled);
        // Only the host waits for the other side's "enterplay"; a guest sends its own and enters.
        if (GlobleData.isHost)
        {
            peer.Send("select_transfer", "{\"msgName\":\"enterplay\"}");
        }
        Play.Live(() => Play.Scene == "Network_double");
    }

    /// <summary>The peer's next "transfer" of that msgName, skipping the others.</summary>
    static JsonData TakeTransfer(Peer peer, string msgName)
    {
        // Reads up to 20 transfer packets, dropping those of other names, and fails if none of
        // them matches.
        for (int i = 0; i < 20; i++)
        {
            JsonData t = Take(peer, "transfer");
            if ((string)t["msgName"] == msgName)
            {
                return t;
            }
        }
        throw new Xunit.Sdk.XunitException("the peer got no " + msgName + " transfer");
    }

    [Theory, InlineData(true), InlineData(false)]
    public void Online_match_carries_rows_and_shots_to_the_other_player_mirrored(bool host)
    {
        using (Peer peer = ToSelect(0, 500, host))
        {
            ToMatch(peer);
            MapManager map = GM.GetComponent<MapManager>();
            if (host)
            {
                // The host's rows go to the other player as they stand on its board.
                Play.Live(() => map.Items(Camp.Blue).Count > 0);
                JsonData row = TakeTransfer(peer, "spawn");
                // The host's spawn names its own blue camp, with each prefab at the position the
                // item holds on the host's board.
                Assert.Equal((int)Camp.Blue, (int)row["camp"]);
                foreach (JsonData m in row["prefabList"])
                {
                    Assert.Contains(map.Items(Camp.Blue), o => o.transform.position == new Vector3((int)m["x"], (int)m["y"], 0));
                }
            }
            else
            {
                // The host's row arrives mirrored: x and y negated, camps swapped.
                peer.Send("transfer", "{\"msgName\":\"spawn\",\"camp\":0,\"index\":1,\"prefabList\":[{\"prefabName\":\"Block\",\"x\":2,\"y\":1,\"hp\":3,\"maxHp\":3}]}");
                Play.Live(() => map.Items(Camp.Red).Count > 0);
                Block block = map.Items(Camp.Red)[0].GetComponent<Block>();
                Assert.Equal(new Vector3(-2, -1, 0), block.transform.position);
                Assert.Equal(Camp.Red, block.camp);
                Assert.Equal(3, block.hp);
            }
            // The other player's shot, blue on its screen, fires red's cannon the opposite way.
            peer.Send("transfer", "{\"msgName\":\"input\",\"x\":0.6,\"y\":0.8}");
            Play.Live(() => UnityEngine.Object.FindObjectsOfType<Bullet>().Any(b => b.camp == Camp.Red));
            Bullet ball = UnityEngine.Object.FindObjectsOfType<Bullet>().First(b => b.camp == Camp.Red);
            Assert.Equal(-0.6f, ball.Direction.x, 3);
            Assert.Equal(-0.8f, ball.Direction.y, 3);
        }
    }

    [Fact]
    public void Online_select_counts_down_to_the_menu_unless_both_sides_are_ready()
    {
        using (Peer peer = ToSelect(0, 500, true))
        {
            // Nobody clicks Ready: blue readies itself at 10 s, but red never does, so the select
            // goes back to the menu within 180 frames.
            Play.Until(() => Active("blueReadyChange"), 600);
            Assert.Equal("NETwork_Select", Play.Scene);
            Play.ToScene("Menu", 60 * 3);
            // isLeave is false after the return, so the next select starts clear.
            Assert.False(NetSelect.isLeave);
        }
    }

    [Theory, InlineData(true), InlineData(false)]
    public void Online_game_over_reports_settles_the_stake_shows_the_winner_and_goes_home_or_once_more(bool host)
    {
        using (Peer peer = ToSelect(1, 1000, host))
        {
            ToMatch(peer);
            ConsolePlayer.Frames(60);
            if (host)
            {
                GM.Win(Camp.Red, Vector2.zero);
            }
            else
            {
                // The host's "win" (camp 0: red) starts the victory sequence on the guest.
                GlobleData.winCamp = Camp.Blue;
                peer.Send("transfer", "{\"msgName\":\"win\",\"camp\":0,\"x\":0.0,\"y\":0.0}");
                Play.Live(() => GlobleData.winCamp == Camp.Red);
            }
            Play.ToScene("Network_GameOver");
            // The online match's NetObjManager left the server's receivers with its scene.
            Assert.DoesNotContain(NetManager.funcDict["transfer"], r => r is NetObjManager);

            Assert.True(Get<Animator>("gameOverAnim").GetCurrentAnimatorStateInfo(0).IsName("win_blue"));
            // With a 1000 stake the loser's line shows "1000" and this player's gain "+2000".
            Assert.Equal("1000", Text("reduceRedGold"));
            Assert.Equal("+2000", Text("blueRdGold"));
            Assert.Equal(GlobleData.onlineGame.redData.user_nickyname, Text("NetGameOver/redName"));
            Assert.Equal(GlobleData.name_0, Text("blueRoleName"));
            Assert.Equal(GlobleData.onlineGame.redData.user_roleId, NetGameOver.instance.ReLoserId());

            // Red's base was reached: report_req names this player the winner and red the loser, the server settles the stake.
            Play.Live(() => GlobleData.userData.user_gold == 11000);
            // The winner's clip at 1 s: this player's success face, the loser's dangerous face, the gold counted up.
            Play.Until(() => !Active("blueRdGold"), 180);
            // The shown gold counts up to 10000 + 2000 = 12000.
            Assert.Equal("12000", Text("NetGameOver/blueGold"));
            Sprite none = null, success = null, dangerous = null;
            string name = "";
            GlobleData.GetCharacter(Camp.Blue, ref name, ref none, ref none, ref none, ref success);
            GlobleData.GetCharacter(Camp.Red, ref name, ref none, ref none, ref dangerous, ref none);
            Assert.Same(success, Get<Image>("blueImage").sprite);
            Assert.Same(dangerous, Get<Image>("redImage").sprite);

            Play.Click("btnOnceMore");
            Play.ToScene("Network_connect");
            Play.Click("MatchView/cancel");
            Play.ToScene("Menu");
            // The game over's report counted the game played and won.
            Play.Live(() => GlobleData.userData.user_total_play == 1 && GlobleData.userData.user_total_win == 1 && GlobleData.userData.user_gold == 11000);

            // The game-over scene is loaded again on its own to check that its home button goes to
            // the menu.
            SceneManager.LoadScene("Network_GameOver");
            Play.ToScene("Network_GameOver");
            Play.Click("btnRtHome");
            Play.ToScene("Menu");
        }
    }

    [Fact]
    public void Two_player_select_steps_over_a_locked_character()
    {
        Menu(false);
        // Setting PlayerPrefs "C" to 0 locks a character: Tsundere's face is hidden and the slider
        // steps over it.
        PlayerPrefs.SetInt("C", 0);
        Play.Click("Double");
        Play.ToScene("SelectDouble");
        Assert.False(Active("Blue/FaceSlider/Tsundere"));
        Play.Click("Blue/Right");
        Play.Click("Blue/Right");
        // Two Rights reach Scheming and one Left goes back to Yandere, never landing on the locked
        // character; red's slider still moves as usual.
        Assert.Equal(Character.Scheming, GlobleData.blueCharacter);
        Play.Click("Blue/Left");
        Assert.Equal(Character.Yandere, GlobleData.blueCharacter);
        Play.Click("Red/Right");
        Assert.Equal(Character.Sister, GlobleData.redCharacter);
    }

    [Fact]
    public void Online_guest_whose_win_notice_is_lost_shows_the_game_over_all_the_same()
    {
        using (Peer peer = ToSelect(1, 1000, false))
        {
            ToMatch(peer);
            // The host's block steps on to this player's base; the host's "win" never comes.
            MapManager map = GM.GetComponent<MapManager>();
            // The host places a block at (0, 3), which shows on this board at (0, -3), one row
            // above this player's base.
            peer.Send("transfer", "{\"msgName\":\"spawn\",\"camp\":0,\"index\":1,\"prefabList\":[{\"prefabName\":\"Block\",\"x\":0,\"y\":3,\"hp\":3,\"maxHp\":3}]}");
            Play.Live(() => map.Items(Camp.Red).Count > 0);
            // An empty spawn from the host starts the next block step, which moves that block onto
            // this player's base, with no "win" sent.
            peer.Send("transfer", "{\"msgName\":\"spawn\",\"camp\":0,\"index\":1,\"prefabList\":[]}");
            // The guest reaches the game over within 12 s by itself, with winCamp Blue, the camp
            // whose base was reached.
            Play.LiveToScene("Network_GameOver", 60 * 12);
            Assert.Equal(Camp.Blue, GlobleData.winCamp);
        }
    }

    [Fact]
    public void Single_select_steps_over_a_locked_character()
    {
        Menu(false);
        PlayerPrefs.SetInt("C", 0);
        Play.Click("Single");
        Play.ToScene("SelectSingle");
        Play.Click("Blue/Right");
        Play.Click("Blue/Right");
        // Two Rights reach Scheming, and three Lefts bring blue back to Sister, never landing on
        // the locked character.
        Assert.Equal(Character.Scheming, GlobleData.blueCharacter);
        Play.Click("Blue/Left");
        Play.Click("Blue/Left");
        Play.Click("Blue/Left");
        Assert.Equal(Character.Sister, GlobleData.blueCharacter);
    }
}
