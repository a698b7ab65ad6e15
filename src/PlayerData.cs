/*
 * Process-wide static store for the signed-in player's profile and match state, read and written
 * from any scene; RequestInfo fills most of these fields from the server's role reply.
 */
using UnityEngine;
using System;

/// <summary>
/// Values last across scene loads because the fields are static; only the initializers here set
/// starting values, such as nickyName "Guest" and gem 9.
/// </summary>
public static class PlayerData
{
    /// <summary>
    /// 钻石
    /// </summary>
    public static int diamond;
    /// <summary>
    /// 金币
    /// </summary>
    public static int gold;
    public static bool ball1;
    public static bool ball2;
    public static bool ball3;
    public static bool ball4;
    public static bool ball5;
    public static bool ball6;
    public static bool ball7;
    public static bool ball8;
    public static bool role1;
    public static bool role2;
    public static bool role3;
    public static bool role4;
    public static bool role5;
    public static bool role6;
    //用户Id
    public static string roleId = String.Empty;
    //对战地址
    public static string roomSvrId = String.Empty;
    //昵称
    public static string nickyName = "Guest";
    //房间Id
    public static string roomId = String.Empty;
    //性别
    public static int sex;
    //战斗次数
    public static int battleCount;
    //最佳分数
    public static int maxScore;
    //胜差次数
    public static int winCount;
    //最佳轮数
    public static int maxRound;
    //钻石
    public static int gem = 9;
    //用户头像
    public static Sprite icon;
    public static Sprite aIcon;
    public static Sprite bIcon;

    public static string redId = String.Empty;
    public static string blueId = String.Empty;

    public static int fisrtHand;

    //每周奖励
    public static string goldPerWeek = "0";
}
