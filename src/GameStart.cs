/*
 * Starts the program and builds the objects that outlive every scene. Main hands the command-line
 * arguments to ConsolePlayer, runs Boot, then passes control to ConsolePlayer with the console's
 * input and output. Boot registers each scene builder under its load name, then gives
 * ConsolePlayer the MakeLasting callback and the first scene's name. MakeLasting registers prefabs
 * under "Store/" and, through GamePrefabs, under "Gameplay/", the prefix the match scene loads its
 * ball and spring from.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers every scene builder by the name the code loads, makes the lasting objects
/// once (camera, NetManager, AudioManager, FacebookManager, WWWCharacter, prefabs) and opens the
/// login scene.
/// </summary>
public static class GameStart
{
    public static void Main(string[] args)
    {
        // The arguments are handed over before any scene is registered or built.
        ConsolePlayer.Configure(args);
        Boot();
        ConsolePlayer.Run(Console.In, Console.Out);
    }

    public static void Boot()
    {
        // Each key must match the loading code's spelling exactly, mixed case included, as in
        // "NETwork_Select".
        ConsolePlayer.RegisterScene("Network_menu", ScenesMenu.Network_menu);
        ConsolePlayer.RegisterScene("Menu", ScenesMenu.Menu);
        ConsolePlayer.RegisterScene("Network_ziji", ScenesMenu.Network_ziji);
        ConsolePlayer.RegisterScene("Store", ScenesMenu.Store);
        ConsolePlayer.RegisterScene("Rank", ScenesMenu.Rank);
        ConsolePlayer.RegisterScene("MainSingle", ScenesMatch.MainSingle);
        ConsolePlayer.RegisterScene("MainDouble", ScenesMatch.MainDouble);
        ConsolePlayer.RegisterScene("Network_double", ScenesMatch.Network_double);
        ConsolePlayer.RegisterScene("SelectSingle", ScenesPlay.SelectSingle);
        ConsolePlayer.RegisterScene("SelectDouble", ScenesPlay.SelectDouble);
        ConsolePlayer.RegisterScene("SingerGameover", ScenesPlay.SingerGameover);
        ConsolePlayer.RegisterScene("GameOver", ScenesPlay.GameOver);
        ConsolePlayer.RegisterScene("Network_connect", ScenesPlay.Network_connect);
        ConsolePlayer.RegisterScene("NETwork_Select", ScenesPlay.NETwork_Select);
        ConsolePlayer.RegisterScene("Network_GameOver", ScenesPlay.Network_GameOver);
        // Every RegisterScene call comes before this line, because the first scene is opened by
        // its name.
        ConsolePlayer.Boot(MakeLasting, "Network_menu");
    }

    /// <summary>The objects kept for the whole run (the lasting build keeps all it makes).</summary>
    static void MakeLasting()
    {
        // The tag lets Unity's Camera.main find this camera.
        SceneKit.Add<Camera>("Main Camera").gameObject.tag = "MainCamera";

        GameObject net = SceneKit.Node("NetManager");
        net.AddComponent<NetManager>();
        net.AddComponent<DontDestroy>();

        AudioManager audio = SceneKit.Add<AudioManager>("AudioManager");
        audio.audioSource = audio.GetComponent<AudioSource>();
        audio.audioPlayerDelay = 0.1f;
        // All seven volume values start at full, 1.
        audio.m_value = audio.l_value = audio.s_value = audio.a_value = audio.as_value = audio.o_value = audio.os_value = 1f;
        audio.menu = Clip("menu");
        audio.select = Clip("select");
        audio.store = Clip("store");
        audio.main = Clip("main");
        audio.mainS = Clip("mainS");
        audio.over = Clip("over");
        audio.overS = Clip("overS");

        FacebookManager facebook = SceneKit.Add<FacebookManager>("FacebookManager");
        facebook.shareLink = "http://hosts.example/share";
        facebook.imageLink = "http://hosts.example/share.png";
        SceneKit.Add<WWWCharacter>("WWWCharacter");

        // Each store item is a bare node with an Image, registered under "Store/" plus its name.
        foreach (string item in new[] { "Avatar", "BulletDiamond", "BulletGold", "CannonDiamond", "CannonGold" })
        {
            GameObject cell = SceneKit.Node(item);
            cell.AddComponent<Image>();
            ConsolePlayer.RegisterPrefab("Store/" + item, cell);
        }
        ConsolePlayer.RegisterPrefab("Store/RoleCell", ProductCell("RoleCell"));
        ConsolePlayer.RegisterPrefab("Store/BallCell", ProductCell("BallCell"));
        // The gameplay prefabs are registered last, after the store cells.
        GamePrefabs.Register();
    }

    /// <summary>A store cell for AddProduct: a buy button with the product's face, name and price.</summary>
    static GameObject ProductCell(string name)
    {
        // A null parent makes Node skip SetParent, so each cell is a root object with an Image and
        // a Button.
        Button cell = SceneKit.Btn(name, null);
        cell.gameObject.AddComponent<BuyThis>();
        // The cell gets three children: an Image named face, and empty Text labels named name and
        // price.
        SceneKit.Add<Image>("face", cell.transform);
        SceneKit.Label("name", cell.transform);
        SceneKit.Label("price", cell.transform);
        return cell.gameObject;
    }

    public static AudioClip Clip(string name)
    {
        // The clip is one sample long, with one channel, at 44100 Hz and not streamed; the match
        // scene uses it for its sound fields too.
        return AudioClip.Create(name, 1, 1, 44100, false);
    }
}
