using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The game's login, Facebook return, role refresh, profile and catalog against the server stand-in.</summary>
public class ServerTests
{
    /// <summary>App has started and its login was answered ok: all three of its panels are hidden.</summary>
    static bool LoggedIn()
    {
        // True only while the login scene is still showing. Once the game moves to Menu, this
        // turns false, so callers also check for Menu separately.
        return Play.Scene == "Network_menu" && Play.Find("App") != null && Play.Find("conneting") == null && Play.Find("connetFail") == null && Play.Find("conneSuccess") == null;
    }

    /// <summary>Waits for App's login to be answered, one way or the other.</summary>
    static void AwaitLogin()
    {
        // If the wait started at once, LoggedIn could already hold before App has put up its
        // connecting panel. The two frames give App time to show that panel first.
        ConsolePlayer.Frames(2);
        // Stops at the first of three outcomes: moved on to Menu, logged in on the login screen,
        // or failed. The second argument bounds how long it waits.
        Play.Live(() => Play.Scene == "Menu" || LoggedIn() || Play.Find("connetFail") != null, 2400);
    }

    /// <summary>The server stand-in's catalog folder (data/ beside its assembly).</summary>
    static string Catalog { get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(GameServer.GameServerHost).Assembly.CodeBase).LocalPath), "data"); } }

    /// <summary>
    /// A "N" Guid is 32 hex digits, so this yields a 16-character openid, the same length the first
    /// test expects of a generated guest openid.
    /// </summary>
    static string NewOpenId() { return Guid.NewGuid().ToString("N").Substring(0, 16); }

    /// <summary>Boots the game (and the server) as a device whose saved login is this openid, token and plat.</summary>
    static void BootAs(string openid, string token = "", string plat = "guest")
    {
        // The prefs are written after Boot and before the test advances any frames, so the login
        // the game sends carries these values.
        Play.Boot();
        PlayerPrefs.SetString("openid", openid);
        PlayerPrefs.SetString("token", token);
        PlayerPrefs.SetString("plat", plat);
    }

    [Fact]
    public void Guest_login_reaches_the_menu_with_the_account_the_server_keeps_for_the_openid()
    {
        Play.Boot();
        AwaitLogin();
        Play.LiveToScene("Menu", 600);
        string openid = PlayerPrefs.GetString("openid");
        Assert.Equal(16, openid.Length);
        Assert.Equal("guest", PlayerPrefs.GetString("plat"));
        Assert.False(GlobleData.isOffLineMode);
        // A second connection logging in with the same openid must get the same account back,
        // which shows the server keys accounts by openid.
        using (Peer same = new Peer())
        {
            JsonData account = same.Login(openid);
            Assert.Equal("ok", account["err"].ToString());
            Assert.Equal(account["roleId"].ToString(), PlayerData.roleId);
            // Before the role is refreshed, the nickname label shows the roleId itself.
            Assert.Equal(account["roleId"].ToString(), Text("Canvas/nicky"));
        }
        // A new account on the server stand-in: 10000 gold, 10 diamonds, level 1.
        Assert.Equal("10000", Text("Canvas/gold"));
        Assert.Equal("10", Text("Canvas/dia"));
        Assert.Equal("1", Text("Canvas/lv"));
    }

    [Fact]
    public void A_login_refused_by_the_server_shows_the_failure_panel_and_its_retry_logs_in()
    {
        string openid = NewOpenId();
        // The device's saved token is "wrong".
        BootAs(openid, "wrong", "facebook");
        ConsolePlayer.Frames(2);
        using (Peer other = new Peer())
        {
            // Another connection logs in first with token "right" for the same openid, so the
            // game's login with "wrong" is the one refused.
            other.Send("facebook_login", "{\"openid\":\"" + openid + "\",\"token\":\"right\",\"plat\":\"facebook\"}");
            Assert.NotNull(other.WaitFor("facebook_login_rsp"));
        }
        // The refusal, not App's 30 s timeout, brings the panel up.
        AwaitLogin();
        Assert.NotNull(Play.Find("connetFail"));
        Assert.Null(Play.Find("conneSuccess"));
        // After three seconds the game is still on the login scene, so a refusal does not move on
        // by itself.
        ConsolePlayer.Seconds(3);
        Assert.Equal("Network_menu", Play.Scene);

        // reConnet sends the saved openid, token and plat again.
        PlayerPrefs.SetString("token", "right");
        // reConnet reads the prefs when it is clicked, which is why the token is changed before
        // the click.
        Play.Click("connetFail/reConnet");
        Assert.Null(Play.Find("connetFail"));
        Play.LiveToScene("Menu", 600);
        using (Peer same = new Peer())
        {
            // Logging in with the now-accepted token must return the same roleId the game stored,
            // so the retry used this account.
            same.Send("login", "{\"openid\":\"" + openid + "\",\"token\":\"right\",\"plat\":\"facebook\"}");
            Assert.Equal(JsonMapper.ToObject(same.WaitFor("login_rsp"))["roleId"].ToString(), PlayerData.roleId);
        }
    }

    [Fact]
    public void A_Facebook_login_comes_back_to_the_login_screen_and_logs_in_as_that_account()
    {
        Play.Boot();
        AwaitLogin();
        // The game first logs in as a guest, and that roleId is kept to show the Facebook account
        // differs from it.
        Play.Live(LoggedIn, 600);
        string guest = PlayerData.roleId;
        // The current App component is kept so the test can detect when the login screen has been
        // loaded again and a new App exists.
        App first = Play.Find("App").GetComponent<App>();
        Play.Click("FaceBokkLogin");
        Play.Live(() => PlayerPrefs.GetString("plat") == "facebook", 600);
        Play.Live(() => Play.Find("App") != null && Play.Find("App").GetComponent<App>() != first, 600);
        AwaitLogin();
        Play.LiveToScene("Menu", 600);
        string openid = PlayerPrefs.GetString("openid"), token = PlayerPrefs.GetString("token");
        // After the Facebook login, the saved openid and token are the Facebook user id and token
        // string.
        Assert.Equal(Facebook.Unity.AccessToken.CurrentAccessToken.UserId, openid);
        Assert.Equal(Facebook.Unity.AccessToken.CurrentAccessToken.TokenString, token);
        using (Peer same = new Peer())
        {
            same.Send("login", "{\"openid\":\"" + openid + "\",\"token\":\"" + token + "\",\"plat\":\"facebook\"}");
            JsonData account = JsonMapper.ToObject(same.WaitFor("login_rsp"));
            Assert.Equal("ok", account["err"].ToString());
            Assert.NotEqual(guest, account["roleId"].ToString());
            Assert.Equal(account["roleId"].ToString(), PlayerData.roleId);
            Assert.Equal(account["roleId"].ToString(), Text("Canvas/nicky"));
        }
    }

    [Fact]
    public void The_menu_refreshes_the_role_and_the_profile_shows_the_accounts_record()
    {
        string openid = NewOpenId();
        BootAs(openid);
        int roleId;
        using (Peer same = new Peer(), other = new Peer())
        {
            // JsonData converts explicitly to int, which gives the roleId used in the report
            // messages below.
            roleId = (int)same.Login(openid)["roleId"];
            // A room at 500 won: the account's weekly figure.
            other.Login(NewOpenId());
            other.Send("match", "{\"gold\":500}");
            same.Send("match", "{\"gold\":500}");
            Assert.NotNull(same.WaitFor("enter_room_rsp"));
            same.Send("report_req", "{\"winner_Id\":" + roleId + ",\"loser_Id\":" + other.RoleId + "}");
            same.Send("report_endless_req", "{\"maxScore\":4321,\"maxRound\":12}");
            // One win and one loss are reported for this role. These are the total of 2 plays and
            // the 50% weekly win rate checked below.
            same.Send("report", "{\"winner\":" + roleId + "}");
            same.Send("report", "{\"loser\":" + roleId + "}");
            // role is sent last on the same connection. Waiting for role_rsp means the reports
            // before it have been handled before the game logs in.
            same.Send("role", null);
            Assert.NotNull(same.WaitFor("role_rsp"));
        }
        AwaitLogin();
        Play.LiveToScene("Menu", 600);
        // The nickname starts as the bare roleId, so a different value shows the menu's role
        // refresh has arrived.
        Play.Live(() => GlobleData.userData.user_nickyName != "" + roleId, 600);
        UserData user = GlobleData.userData;
        Assert.Equal("Guest" + roleId, user.user_nickyName);
        Assert.Equal(roleId, user.user_roleId);
        Assert.Equal(4321, user.user_high_score);
        Assert.Equal(12, user.user_high_round);
        Assert.Equal(2, user.user_total_play);
        Assert.Equal(50, user.user_weekly_win_rate);
        Assert.Equal(2, user.user_weekly_play);

        // The profile screen reads the refreshed figures. perWeek shows the 500 won in the room.
        Play.Click("btnMydata");
        Play.ToScene("Network_ziji");
        Play.Live(() => Text("MyInfo/maxScore") == "4321", 600);
        Assert.Equal("12", Text("MyInfo/maxRound"));
        Assert.Equal("2", Text("MyInfo/totalTimes"));
        Assert.Equal("50%", Text("MyInfo/winRate"));
        Assert.Equal("Guest" + roleId, Text("MyInfo/nickyName"));
        Assert.Equal("500", Text("MyInfo/perWeek"));
        Assert.Equal("Guest" + roleId, PlayerData.nickyName);
        Assert.Equal(roleId.ToString(), PlayerData.roleId);
    }

    [Fact]
    public void The_catalog_is_downloaded_saved_and_shown_by_the_store()
    {
        Play.Boot();
        string catalog = Catalog;
        string local = Application.persistentDataPath + "/assets/";
        // Each entry names a file on the server, the name it is saved under, the JSON list key,
        // the id key inside each item, and the store's container of cells. version has no items.
        var kinds = new[]
        {
            new { file = "version", saved = "Version", list = (string)null, id = (string)null, cells = (string)null },
            new { file = "avatar_Info", saved = "AvatarInfo", list = "avatar", id = "avatarId", cells = "AvatarList" },
            new { file = "bullet_Diamond_Info", saved = "BulletDiamondInfo", list = "bullet_Diamond", id = "bulletDiamindId", cells = "BulletDiamondList" },
            new { file = "bullet_Gold_Info", saved = "BulletGoldInfo", list = "bullet_Gold", id = "bulletGoldId", cells = "BulletGoldList" },
            new { file = "cannon_Diamond_Info", saved = "CannonDiamondInfo", list = "cannon_Diamond", id = "cannonDiamondId", cells = "CannonDiamondList" },
            new { file = "cannon_Gold_Info", saved = "CannonGoldInfo", list = "cannon_Gold", id = "cannonGoldId", cells = "CannonGoldList" },
        };
        // Each item becomes one expected picture, saved as Demo/<saved name>/<item id>.png. The
        // five lists hold 18 items in all.
        var pictures = kinds.Where(k => k.list != null).SelectMany(k =>
            JsonMapper.ToObject(File.ReadAllText(Path.Combine(catalog, k.file + ".json")))[k.list].Cast<JsonData>()
                .Select(item => local + "Demo/" + k.saved + "/" + item[k.id] + ".png")).ToList();
        Assert.Equal(18, pictures.Count);
        Play.Live(() => pictures.All(File.Exists));
        // A few more frames run before the saved files are read.
        ConsolePlayer.Frames(10);

        byte[] blank = File.ReadAllBytes(Path.Combine(catalog, "GamePicture/avatar/A_Merry/A_ZG_putong.png"));
        foreach (string picture in pictures)
        {
            Assert.Equal(blank, File.ReadAllBytes(picture));
        }
        foreach (var k in kinds)
        {
            // Lines are joined without their breaks, because the saved text is compared in that
            // form with what LoadFile returns.
            string served = string.Concat(File.ReadAllLines(Path.Combine(catalog, k.file + ".json")));
            Assert.Equal(served, WWWCharacter.instance.LoadFile(WWWCharacter.instance.GetTextPath(k.saved)));
        }

        JsonData avatarsServed = JsonMapper.ToObject(File.ReadAllText(Path.Combine(catalog, "avatar_Info.json")));
        AvatarInfo avatars = WWWCharacter.instance.GetAvatarData(WWWCharacter.instance.LoadFile(WWWCharacter.instance.GetTextPath("AvatarInfo")));
        // Prices are compared in order, so the parsed AvatarInfo keeps both the served values and
        // their order.
        Assert.Equal(avatarsServed["avatar"].Cast<JsonData>().Select(a => (int)a["price"]), avatars.avatar.Select(a => a.price));

        Play.LiveToScene("Menu");
        Play.Click("gamePanel/Store");
        Play.ToScene("Store");
        foreach (var k in kinds.Where(k => k.cells != null))
        {
            int count = JsonMapper.ToObject(File.ReadAllText(Path.Combine(catalog, k.file + ".json")))[k.list].Count;
            // The store builds one child cell for each catalog item, so each container's child
            // count equals its list length.
            Assert.Equal(count, Play.Find("StoreManager/" + k.cells).transform.childCount);
        }
    }

    /// <summary>Collects the bodies of one server message as the game's NetManager hands them out.</summary>
    class Probe : IRecieveFromServer
    {
        /// <summary>
        /// Bodies are added in the order NetManager hands them out.
        /// </summary>
        public readonly System.Collections.Generic.List<string> bodies = new System.Collections.Generic.List<string>();
        public void OnRecieve(string body) { bodies.Add(body); }
    }

    [Fact]
    public void The_rank_screen_asks_the_server_for_the_ranking_and_the_reply_comes_back()
    {
        Menu(true);
        Play.Click("gamePanel/Rank");
        Play.ToScene("Rank");
        Probe probe = new Probe();
        // The probe is registered next to the game's own receivers of rank_rsp.
        NetManager.instance.RegisterFromServer(probe, "rank_rsp");
        Play.Click("Rank/btnEndless");
        Play.Live(() => probe.bodies.Count > 0, 600);
        // NetManager's table is shared and static, so the probe is removed before asserting.
        NetManager.instance.UnRegisterFromServer(probe, "rank_rsp");
        Assert.True(JsonMapper.ToObject(probe.bodies[0]).Keys.Contains("single"));
        // The game's own receiver of rank_rsp is RequestRank, on the Rank screen.
        Assert.Contains(Get<RequestRank>("Canvas/Rank"), NetManager.funcDict["rank_rsp"]);
    }

    [Fact]
    public void A_saved_catalog_file_of_another_version_is_downloaded_and_saved_again()
    {
        Play.Boot();
        string catalog = Catalog;
        string local = Application.persistentDataPath + "/assets/StoreData/";
        // Both readers join lines the same way, so served and saved texts compare equal once a
        // download has been saved. saved gives null for a missing file.
        Func<string, string> served = f => string.Concat(File.ReadAllLines(Path.Combine(catalog, f + ".json")));
        Func<string, string> saved = f => File.Exists(local + f + ".txt") ? string.Concat(File.ReadAllLines(local + f + ".txt")) : null;
        var changed = new[] { new[] { "version", "Version" }, new[] { "avatar_Info", "AvatarInfo" }, new[] { "cannon_Diamond_Info", "CannonDiamondInfo" }, new[] { "cannon_Gold_Info", "CannonGoldInfo" } };
        // Waits for the first boot to download and save these files before they are altered.
        Play.Live(() => changed.All(c => saved(c[1]) == served(c[0])) && saved("BulletGoldInfo") == served("bullet_Gold_Info"));

        // Each saved file carries its version: these three now differ from the server's, BulletGoldInfo only in content.
        File.WriteAllText(local + "Version.txt", "{\"version\":\"0\"}");
        File.WriteAllText(local + "AvatarInfo.txt", "{\"version\":\"0\",\"avatar\":[]}");
        File.WriteAllText(local + "CannonGoldInfo.txt", "{\"version\":\"0\",\"cannon_Gold\":[]}");
        File.WriteAllText(local + "BulletGoldInfo.txt", "{\"version\":\"1\",\"bullet_Gold\":[]}");
        // An empty saved file does not parse and is saved again.
        File.WriteAllText(local + "CannonDiamondInfo.txt", "");
        // Reset clears the player's state, so the data folder and host map are carried over. The
        // second boot then sees the altered files and the same server.
        string folder = ConsolePlayer.DataFolder;
        var hosts = ConsolePlayer.HostMap;
        ConsolePlayer.Reset();
        ConsolePlayer.DataFolder = folder;
        ConsolePlayer.HostMap = hosts;
        GameStart.Boot();
        // CannonGoldInfo is the last file WWWCharacter checks.
        Play.Live(() => changed.All(c => saved(c[1]) == served(c[0])));
        // BulletGoldInfo kept its matching version, so it was not downloaded again even though its
        // content differs. The version decides, not the content.
        Assert.Equal("{\"version\":\"1\",\"bullet_Gold\":[]}", saved("BulletGoldInfo"));
    }

    [Fact]
    public void A_failed_catalog_or_picture_download_is_skipped_and_the_rest_still_come()
    {
        string catalog = Catalog;
        // Renaming these two files makes them missing on the server during the boot. The finally
        // block moves them back, so other tests see the full catalog.
        string[] hidden = { Path.Combine(catalog, "avatar_Info.json"), Path.Combine(catalog, "GamePicture/bullet_Diamond/1.png") };
        foreach (string f in hidden) File.Move(f, f + ".hidden");
        try
        {
            Play.Boot();
            string local = Application.persistentDataPath + "/assets/";
            // CannonGoldInfo and one of its pictures arriving shows the downloads continued past
            // the missing avatar_Info.
            Play.Live(() => File.Exists(local + "StoreData/CannonGoldInfo.txt") && File.Exists(local + "Demo/CannonGoldInfo/1.png"));
            // Picture 2 of the same kind still arrives after picture 1 fails.
            Play.Live(() => File.Exists(local + "Demo/BulletDiamondInfo/2.png"), 600);
            Assert.False(File.Exists(local + "StoreData/AvatarInfo.txt"));
            Assert.False(File.Exists(local + "Demo/BulletDiamondInfo/1.png"));
        }
        finally
        {
            foreach (string f in hidden) File.Move(f + ".hidden", f);
        }
    }

    /// <summary>One game packet as the server sends it: ["name","body"].</summary>
    static byte[] Packet(string name, string body)
    {
        // The body goes in as a JSON string, not a nested object, so the packet is a two-string
        // array. Peer.Frame then frames it for the socket.
        JsonData p = new JsonData();
        p.Add(name);
        p.Add(body);
        return Peer.Frame(p.ToJson());
    }

    /// <summary>Serves the game's hosts list (hosts.txt) naming this game port, and points hosts.example at it.</summary>
    static System.Net.HttpListener HostsList(int gamePort)
    {
        int port = Play.FreePort();
        System.Net.HttpListener http = new System.Net.HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    System.Net.HttpListenerContext c = http.GetContext();
                    // The first entry names the given game port. The second names port 1.
                    byte[] b = System.Text.Encoding.ASCII.GetBytes("127.0.0.1 " + gamePort + "\n127.0.0.1 1\n");
                    c.Response.OutputStream.Write(b, 0, b.Length);
                    c.Response.Close();
                }
            }
            catch (Exception) { } // stopped
        }) { IsBackground = true }.Start();
        // The game resolves hosts.example through HostMap to this listener.
        ConsolePlayer.HostMap["hosts.example"] = "127.0.0.1:" + port;
        return http;
    }

    [Fact]
    public void A_login_while_the_server_is_down_fails_and_its_retry_reaches_the_server_once_up_even_when_two_replies_share_one_read()
    {
        // A scripted server whose game port answers a login with login_rsp and rank_rsp in one write.
        TcpListener game = new TcpListener(System.Net.IPAddress.Loopback, 0);
        game.Start();
        Socket client = null;
        new Thread(() =>
        {
            try
            {
                client = game.AcceptSocket();
                // Reads the login request before replying, so the reply follows the game's send.
                client.Receive(new byte[1024]);
                byte[] loginRsp = Packet("login_rsp", "{\"err\":\"ok\",\"roleId\":7,\"diamond\":1,\"gold\":2,\"level\":1,\"level_exp\":100,\"exp\":0}");
                // Both packets go out in one Send so the game can receive them in a single read.
                // The test then needs both to be split out and handed on.
                client.Send(loginRsp.Concat(Packet("rank_rsp", "{\"single\":[]}")).ToArray());
            }
            catch (Exception) { } // stopped
        }) { IsBackground = true }.Start();
        System.Net.HttpListener http = null;
        try
        {
            Play.Boot();
            Probe probe = new Probe();
            NetManager.instance.RegisterFromServer(probe, "rank_rsp");
            // hosts.example now maps to port 1, so the hosts list cannot be fetched.
            ConsolePlayer.HostMap["hosts.example"] = "127.0.0.1:1";

            // No hosts list: no exception on the way, the login goes out (App sets the plat as it sends it) and fails.
            TextWriter was = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try { Play.Live(() => PlayerPrefs.GetString("plat") == "guest", 600); }
            finally { Console.SetOut(was); }
            Assert.DoesNotContain("Exception", log.ToString());
            Play.Until(() => Play.Find("connetFail") != null);

            // The server is up: the retry logs in, and both replies of the one read are handed out.
            http = HostsList(((System.Net.IPEndPoint)game.LocalEndpoint).Port);
            Play.Click("connetFail/reConnet");
            Assert.Null(Play.Find("connetFail"));
            Play.LiveToScene("Menu", 600);
            Assert.Equal("7", PlayerData.roleId);
            // rank_rsp reaching the probe shows the second packet of the same read was also
            // dispatched.
            Play.Live(() => probe.bodies.Count > 0, 60);
            NetManager.instance.UnRegisterFromServer(probe, "rank_rsp");
        }
        finally
        {
            // Stopping the listeners and closing the accepted socket ends both background threads.
            if (http != null) http.Stop();
            game.Stop();
            if (client != null) client.Close();
        }
    }

    [Fact]
    public void With_the_game_port_refusing_the_login_fails_and_offline_play_stays_in_the_menu()
    {
        Play.Boot();
        // The hosts list names port 1 as the game port, so the connection is refused.
        System.Net.HttpListener http = HostsList(1);
        try
        {
            Play.Live(() => PlayerPrefs.GetString("plat") == "guest", 600);
            Play.Until(() => Play.Find("connetFail") != null);
            Play.Click("offLine");
            Play.ToScene("Menu");
            // Three seconds on, offline play has not been sent back to the login screen.
            ConsolePlayer.Seconds(3);
            Assert.Equal("Menu", Play.Scene);
        }
        finally { http.Stop(); }
    }
}
