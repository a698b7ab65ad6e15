using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as GameStart does, against the server stand-in in this process, and steps it.</summary>
public static class Play
{
    static GameServer.GameServerHost server;
    public static int HttpPort;
    /// <summary>The server stand-in's first TCP port (the game protocol), for a scripted Peer.</summary>
    public static int TcpPort;

    public static void Boot(bool withServer = true)
    {
        ConsolePlayer.Reset();
        // As at launch: not in the online mode that an earlier test may have left.
        GlobleData.netMode = 0;
        ConsolePlayer.DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(ConsolePlayer.DataFolder);
        if (withServer && server == null)
        {
            HttpPort = FreePort();
            TcpPort = FreePort();
            server = new GameServer.GameServerHost(HttpPort, TcpPort, FreePort(), Path.Combine(ConsolePlayer.DataFolder, "server"));
            server.Start();
        }
        if (server != null)
        {
            server.FirstQueued = null;
        }
        int port = withServer ? HttpPort : FreePort();
        string to = "127.0.0.1:" + port;
        ConsolePlayer.HostMap = new System.Collections.Generic.Dictionary<string, string>
        {
            { "hosts.example", to }, { "cdn.example", to }, { "192.168.1.160:3344", to }
        };
        GameStart.Boot();
    }

    /// <summary>Who moves first in the rooms the server matches from now on (true: the player who queued first).</summary>
    public static bool FirstQueued { set { server.FirstQueued = value; } }

    /// <summary>Boots and takes the login screen to the menu: online once App's login is answered, offline by its button with this user data.</summary>
    public static void Menu(bool online, UserData user = null)
    {
        Boot(online);
        ToScene("Network_menu");
        if (online)
        {
            Live(() => !Active("conneting"));
        }
        else
        {
            GlobleData.userData = user ?? new UserData();
            Click("offLine");
        }
        ToScene("Menu");
    }

    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }

    public static GameObject Find(string path) { return ConsolePlayer.Find(path); }

    public static T Get<T>(string path) where T : Component
    {
        GameObject go = Find(path);
        Assert.True(go != null, path + " not found");
        return go.GetComponent<T>();
    }

    public static string Text(string path) { return Get<Text>(path).text; }

    public static bool Active(string path) { return Find(path) != null; }

    public static void Exec(string line) { ConsolePlayer.Execute(line, new StringWriter()); }

    public static void Click(string path)
    {
        ConsolePlayer.Execute("click " + path, new StringWriter());
        ConsolePlayer.Frame();
    }

    public static void Until(Func<bool> done, int maxFrames = 3600)
    {
        Assert.True(ConsolePlayer.StepUntil(done, maxFrames), "condition not reached in " + maxFrames + " frames");
    }

    public static void ToScene(string name, int maxFrames = 3600)
    {
        Until(() => Scene == name, maxFrames);
        ConsolePlayer.Frames(3);
    }

    /// <summary>
    /// Like Until, for what waits on the network (server stand-in, WWW): before each frame it waits
    /// up to 1/60 s of real time for a server message to arrive, so the game runs at real-time pace.
    /// </summary>
    public static void Live(Func<bool> done, int maxFrames = 3600)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            System.Threading.SpinWait.SpinUntil(() => NetManager.waitforSend.Count > 0, 16);
            ConsolePlayer.Frame();
        }
        Assert.True(done(), "condition not reached in " + maxFrames + " live frames");
    }

    public static void LiveToScene(string name, int maxFrames = 3600)
    {
        Live(() => Scene == name, maxFrames);
        ConsolePlayer.Frames(3);
    }
}
