/*
 * Holds match state in static fields: mode flags, each camp's Character, the winning camp, the
 * chosen site and the online room. SetCharacter and SetWinCamp write that state, and GetCharacter,
 * GetWinCamp and GetXiaobing read it back by mapping each Character to one of six name and sprite
 * sets numbered 0 to 5. The sprites load through Resources.Load in static initializers, at type
 * initialization before any static field is first used. The Get*Data parsers turn server JSON into
 * the plain containers declared at the end, and siteNumber selects the map sprite, the pool round
 * count and the site index.
 */
using System;
using UnityEngine;

public static class  GlobleData 
{
    //游戏模式
    public static bool isHost = false;
    public static bool isOffLineMode = false;
    public static bool isDevelopeMode = false;
    /// <summary>
    /// 默认的玩家角色，可以可以检索本地数据
    /// </summary>
    public static Character blueCharacter = Character.Natural;
    public static  Character redCharacter = Character.Natural;
    public static  Camp firstCamp = Camp.Blue;
    public static Sprite ballSp = null;

    public static int newMode=1;//1表示日常模式 0表示新手模式
    /// <summary>
    /// Written through SetWinCamp and read inverted by GetWinCamp, so Blue here makes the red
    /// side's character the one shown as winner.
    /// </summary>
    public static  Camp winCamp = Camp.Blue;

    public static int score = 0;
    public static bool isCloseMusic = false;
    #region 角色数据1
    /// <summary>
    ///Merry（民俱乐部游戏主角）
    /// </summary>
    public static string name_0 = "Merry";//民
    /// <summary>
    /// Each character block holds six sprites under its own folder prefix. The four ZG sprites are
    /// read by GetCharacter, and GetWinCamp uses only the success one. The two XB sprites are read
    /// by GetXiaobing as its normal and damage pair. The numeric suffix follows the switches below:
    /// 0 Natural, 1 Yandere, 2 Tsundere, 3 Scheming, 4 Reticence, 5 Sister.
    /// </summary>
    public static Sprite face_0_normal = Resources.Load<Sprite>("A_Merry/A_ZG_putong");
    public static Sprite face_0_combo = Resources.Load<Sprite>("A_Merry/A_ZG_kaixin");
    public static Sprite face_0_dangerous = Resources.Load<Sprite>("A_Merry/A_ZG_haipa");
    public static Sprite face_0_success = Resources.Load<Sprite>("A_Merry/A_ZG_deyi");
    public static Sprite face_0_xiaobingN = Resources.Load<Sprite>("A_Merry/A_XB_putong");
    public static Sprite face_0_xiaobingH = Resources.Load<Sprite>("A_Merry/A_XB_shouji");
    #endregion
    #region 角色数据2
    /// <summary>
    ///艾莎·安娜顿（病娇巫女）
    /// </summary>
    public static string name_1 = "Isabella";
    public static Sprite face_1_normal = Resources.Load<Sprite>("B_Isabella/B_ZG_putong");
    public static Sprite face_1_combo = Resources.Load<Sprite>("B_Isabella/B_ZG_kaixin");
    public static Sprite face_1_dangerous = Resources.Load<Sprite>("B_Isabella/B_ZG_haipa");
    public static Sprite face_1_success = Resources.Load<Sprite>("B_Isabella/B_ZG_deyi");
    public static Sprite face_1_xiaobingN = Resources.Load<Sprite>("B_Isabella/B_XB_putong");
    public static Sprite face_1_xiaobingH = Resources.Load<Sprite>("B_Isabella/B_XB_shouji");
    #endregion
    #region 角色数据3
    /// <summary>
    /// 维克多利亚 鸢谷（傲娇大小姐）
    /// </summary>
    public static string name_2 = "Victoria";
    public static Sprite face_2_normal = Resources.Load<Sprite>("C_Victoria/C_ZG_putong");
    public static Sprite face_2_combo = Resources.Load<Sprite>("C_Victoria/C_ZG_kaixin");
    public static Sprite face_2_dangerous = Resources.Load<Sprite>("C_Victoria/C_ZG_haipa");
    public static Sprite face_2_success = Resources.Load<Sprite>("C_Victoria/C_ZG_deyi");
    public static Sprite face_2_xiaobingN = Resources.Load<Sprite>("C_Victoria/C_XB_putong");
    public static Sprite face_2_xiaobingH = Resources.Load<Sprite>("C_Victoria/C_XB_shouji");
    #endregion
    #region 角色数据4
    /// <summary>
    ///沙利亚殊（天然腹黑）
    /// </summary>
    public static string name_3 = "Arisa";
    public static Sprite face_3_normal = Resources.Load<Sprite>("D_Arisa/D_ZG_putong");
    public static Sprite face_3_combo = Resources.Load<Sprite>("D_Arisa/D_ZG_kaixin");
    public static Sprite face_3_dangerous = Resources.Load<Sprite>("D_Arisa/D_ZG_haipa");
    public static Sprite face_3_success = Resources.Load<Sprite>("D_Arisa/D_ZG_deyi");
    public static Sprite face_3_xiaobingN = Resources.Load<Sprite>("D_Arisa/D_XB_putong");
    public static Sprite face_3_xiaobingH = Resources.Load<Sprite>("D_Arisa/D_XB_shouji");
    #endregion
    #region 角色数据5
    /// <summary>
    ///西尔菲 （天界使徒 .凰羽偶像）
    /// </summary>
    public static string name_4 = "Sylphyn";
    public static Sprite face_4_normal = Resources.Load<Sprite>("E_Sylphyn/E_ZG_putong");
    public static Sprite face_4_combo = Resources.Load<Sprite>("E_Sylphyn/E_ZG_kaixin");
    public static Sprite face_4_dangerous = Resources.Load<Sprite>("E_Sylphyn/E_ZG_haipa");
    public static Sprite face_4_success = Resources.Load<Sprite>("E_Sylphyn/E_ZG_deyi");
    public static Sprite face_4_xiaobingN = Resources.Load<Sprite>("E_Sylphyn/E_XB_putong");
    public static Sprite face_4_xiaobingH = Resources.Load<Sprite>("E_Sylphyn/E_XB_shouji");
    #endregion
    #region 角色数据6
    /// <summary>
    ///塔莉娅  娜塔莉娅 （ 猫耳贴心妹妹
    /// </summary>
    public static string name_5 = "Natalya";
    public static Sprite face_5_normal = Resources.Load<Sprite>("F_Natalya/F_ZG_putong");
    public static Sprite face_5_combo = Resources.Load<Sprite>("F_Natalya/F_ZG_kaixin");
    public static Sprite face_5_dangerous = Resources.Load<Sprite>("F_Natalya/F_ZG_haipa");
    public static Sprite face_5_success = Resources.Load<Sprite>("F_Natalya/F_ZG_deyi");
    public static Sprite face_5_xiaobingN = Resources.Load<Sprite>("F_Natalya/F_XB_putong");
    public static Sprite face_5_xiaobingH = Resources.Load<Sprite>("F_Natalya/F_XB_shouji");
    #endregion


    /// <summary>
    /// Read by GetGameMap, GetPoolInitRound and ObjTagat, and reset to Zreo by InitData.
    /// GetOnlineGameData reads it through GetGameMap, so the site must be set before room data is
    /// parsed.
    /// </summary>
    public static GoldSite siteNumber = GoldSite.Zreo;
    /// <summary>
    /// 设置角色
    /// </summary>
    /// <param name="camp">选择的阵营</param>
    /// <param name="character">选择的角色</param>
    public static  void SetCharacter(Camp camp, Character character)
    {
        // Any camp other than Blue writes redCharacter.
        if (camp == Camp.Blue)
            blueCharacter = character;
        else
            redCharacter = character;
    }
    /// <summary>
    /// 设置角色
    /// </summary>
    /// <param name="camp">阵营</param>
    /// <param name="roleName">角色名称</param>
    public static void SetCharacter(Camp camp, string roleName)
    {
        // The switch compares names exactly. A name with no case, including a differently cased
        // one such as "merry", keeps this Natural default and so falls back to Merry's character.
        Character c = Character.Natural;
        switch (roleName)
        {
            case "Merry":
                c= Character.Natural;
                break;
            case "Isabella":
                c = Character.Yandere;
                break;

            case "Victoria":
                c = Character.Tsundere;
                break;
            case"Arisa":
                c = Character.Scheming;
                break;
            case "Sylphyn":
                c = Character.Reticence;
                break;
            case "Natalya":
                c = Character.Sister;
                break;
        }
        if (camp == Camp.Blue)
            blueCharacter = c;
        else
            redCharacter = c;
    }
    public static void SetWinCamp(Camp camp)
    {
        winCamp = camp;
    }
    /// <summary>
    /// 获取回合选择角，的姓名和其他
    /// </summary>
    /// <param name="camp">获取回合角色</param>
    /// <param name="name">名称</param>
    /// <param name="normal">正常</param>
    /// <param name="combo">coml</param>
    /// <param name="dangerous">生气</param>
    /// <param name="success">胜利</param>
    public static void GetCharacter(Camp camp,ref string name,ref Sprite normal,ref Sprite combo, ref Sprite dangerous, ref Sprite success)
    {
        // Results come back through the ref parameters. A character with no case hits default and
        // leaves all five untouched, so callers see whatever they passed in. Example: Camp.Red
        // with redCharacter Scheming yields name_3 "Arisa" and the four face_3 sprites.
        if (camp == Camp.Blue)
        {
            switch (blueCharacter)
            {
                case Character.Tsundere:
                    name = name_2;
                    normal = face_2_normal;
                    combo = face_2_combo;
                    dangerous = face_2_dangerous;
                    success = face_2_success;
                    break;
                case Character.Natural:
                    name = name_0;
                    normal = face_0_normal;
                    combo = face_0_combo;
                    dangerous = face_0_dangerous;
                    success = face_0_success;
                    break;
                case Character.Yandere:
                    name = name_1;
                    normal = face_1_normal;
                    combo = face_1_combo;
                    dangerous = face_1_dangerous;
                    success = face_1_success;
                    break;
                case Character.Scheming:
                    name = name_3;
                    normal = face_3_normal;
                    combo = face_3_combo;
                    dangerous = face_3_dangerous;
                    success = face_3_success;
                    break;
                case Character.Reticence:
                    name = name_4;
                    normal = face_4_normal;
                    combo = face_4_combo;
                    dangerous = face_4_dangerous;
                    success = face_4_success;
                    break;
                case Character.Sister:
                    name = name_5;
                    normal = face_5_normal;
                    combo = face_5_combo;
                    dangerous = face_5_dangerous;
                    success = face_5_success;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (redCharacter)
            {
                case Character.Tsundere:
                    name = name_2;
                    normal = face_2_normal;
                    combo = face_2_combo;
                    dangerous = face_2_dangerous;
                    success = face_2_success;
                    break;
                case Character.Natural:
                    name = name_0;
                    normal = face_0_normal;
                    combo = face_0_combo;
                    dangerous = face_0_dangerous;
                    success = face_0_success;
                    break;
                case Character.Yandere:
                    name = name_1;
                    normal = face_1_normal;
                    combo = face_1_combo;
                    dangerous = face_1_dangerous;
                    success = face_1_success;
                    break;
                case Character.Scheming:
                    name = name_3;
                    normal = face_3_normal;
                    combo = face_3_combo;
                    dangerous = face_3_dangerous;
                    success = face_3_success;
                    break;
                case Character.Reticence:
                    name = name_4;
                    normal = face_4_normal;
                    combo = face_4_combo;
                    dangerous = face_4_dangerous;
                    success = face_4_success;
                    break;
                case Character.Sister:
                    name = name_5;
                    normal = face_5_normal;
                    combo = face_5_combo;
                    dangerous = face_5_dangerous;
                    success = face_5_success;
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 获得胜利结算的角色信息
    /// </summary>
    /// <param name="winName"></param>
    /// <param name="winFace"></param>
    public static void GetWinCamp(ref string winName, ref Sprite winFace)
    {
        // winCamp is the camp whose base was reached, so the winner is the other one.
        if(winCamp==Camp.Red)
        {

            // Example: winCamp Red with blueCharacter Yandere gives winName "Isabella" and
            // face_1_success. With no matching case, both refs keep the caller's values.
            switch (blueCharacter)
            {
                case Character.Tsundere:
                    winName = name_2;
                    winFace = face_2_success;
                    break;
                case Character.Natural:
                    winName = name_0;
                    winFace = face_0_success;
                    break;
                case Character.Yandere:
                    winName = name_1;
                    winFace = face_1_success;
                    break;
                case Character.Scheming:
                    winName = name_3;
                    winFace = face_3_success;
                    break;
                case Character.Reticence:
                    winName = name_4;
                    winFace = face_4_success;
                    break;
                case Character.Sister:
                    winName = name_5;
                    winFace = face_5_success;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Reached for winCamp Blue and for any other camp value, so the red side's success
            // sprite is shown.
            switch (redCharacter)
            {
                case Character.Tsundere:
                    winName = name_2;
                    winFace = face_2_success;
                    break;
                case Character.Natural:
                    winName = name_0;
                    winFace = face_0_success;
                    break;
                case Character.Yandere:
                    winName = name_1;
                    winFace = face_1_success;
                    break;
                case Character.Scheming:
                    winName = name_3;
                    winFace = face_3_success;
                    break;
                case Character.Reticence:
                    winName = name_4;
                    winFace = face_4_success;
                    break;
                case Character.Sister:
                    winName = name_5;
                    winFace = face_5_success;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the XB pair of the camp's character: normal gets the N sprite and damage gets the H
    /// sprite. For example, Blue playing Sister gets face_5_xiaobingN and face_5_xiaobingH. An
    /// unmatched character leaves both refs unchanged.
    /// </summary>
    public static void GetXiaobing(Camp camp,ref Sprite normal,ref Sprite damage)
    {
        if (camp == Camp.Blue)
        {
            switch (blueCharacter)
            {
                case Character.Tsundere:
                    normal = face_2_xiaobingN;
                    damage = face_2_xiaobingH;
                    break;
                case Character.Natural:
                    normal = face_0_xiaobingN;
                    damage = face_0_xiaobingH;
                    break;
                case Character.Yandere:
                    normal = face_1_xiaobingN;
                    damage = face_1_xiaobingH;
                    break;
                case Character.Scheming:
                    normal = face_3_xiaobingN;
                    damage = face_3_xiaobingH;
                    break;
                case Character.Reticence:
                    normal = face_4_xiaobingN;
                    damage = face_4_xiaobingH;
                    break;
                case Character.Sister:
                    normal = face_5_xiaobingN;
                    damage = face_5_xiaobingH;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (redCharacter)
            {
                case Character.Tsundere:
                    normal = face_2_xiaobingN;
                    damage = face_2_xiaobingH;
                    break;
                case Character.Natural:
                    normal = face_0_xiaobingN;
                    damage = face_0_xiaobingH;
                    break;
                case Character.Yandere:
                    normal = face_1_xiaobingN;
                    damage = face_1_xiaobingH;
                    break;
                case Character.Scheming:
                    normal = face_3_xiaobingN;
                    damage = face_3_xiaobingH;
                    break;
                case Character.Reticence:
                    normal = face_4_xiaobingN;
                    damage = face_4_xiaobingH;
                    break;
                case Character.Sister:
                    normal = face_5_xiaobingN;
                    damage = face_5_xiaobingH;
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 数据初始化
    /// </summary>
    public static void InitData()
    {
        // Clears only the site, the network mode and the room; characters, winCamp, score and
        // userData keep their values.
        siteNumber = GoldSite.Zreo;
        netMode = 0;
        onlineGame = null;
    }
    /// <summary>
    /// InputManager compares this with NetGameMode.Net to turn on online-only steps such as
    /// stopping the turn clocks and hiding the hurry prompt.
    /// </summary>
    public static int netMode = 0;
    #region 网络交互
    /// <summary>
    /// The signed-in user. GetOnlineGameData compares its user_roleId with roleA's id to decide
    /// which role becomes blue, so this must be filled before a room is parsed.
    /// </summary>
    public static UserData userData = new UserData();
    /// <summary>
    /// GetOnlineGameData declares a local with the same name that shadows this field, so that
    /// parser returns its result rather than storing it here.
    /// </summary>
    public static OnlineGameData onlineGame = null;//初始化就加入房间

    /// <summary>
    /// 请求个人数据之后解析数据
    /// </summary>
    /// <param name="fd"></param>
    /// <returns></returns>
    public static UserData GetUserData(string fd)
    {
        // ToObject runs outside the try, so malformed JSON text throws to the caller; only
        // failures while reading individual fields are swallowed.
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(fd);
        UserData uData = new UserData();
        // Fields are assigned in order and an exception skips the rest. If "gold" holds "12.5",
        // int.Parse throws, so diamond is kept but gold, level, level_exp and exp stay 0, and the
        // partly filled object is still returned.
        try
        {

            uData.user_nickyName = string.Empty + jd["roleId"];
            uData.user_roleId = int.Parse(jd["roleId"].ToString());
            uData.user_diamond = int.Parse(jd["diamond"].ToString());
            uData.user_gold = int.Parse(jd["gold"].ToString());
            uData.user_level = int.Parse(jd["level"].ToString());
            uData.user_level_exp = int.Parse(jd["level_exp"].ToString());
            uData.user_exp = int.Parse(jd["exp"].ToString());
        }
        catch
        {
                      
        }

        return uData;
    }
    /// <summary>
    /// 更新个人数据
    /// </summary>
    /// <param name="fd"></param>
    /// <returns></returns>
    public static UserData GetUpdateUserData(string fd)
    {
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(fd);
        UserData uData = new UserData();
        try
        {
            // Concatenating with string.Empty turns a null result into "" where ToString would
            // throw. The numeric fields below get no such tolerance.
            uData.user_nickyName = string.Empty + jd["nickyName"];
            uData.user_roleId = int.Parse(jd["roleId"].ToString());
            uData.user_diamond = int.Parse(jd["diamond"].ToString());
            uData.user_gold = int.Parse(jd["gold"].ToString());
            uData.user_level = int.Parse(jd["level"].ToString());
            uData.user_level_exp = int.Parse(jd["level_exp"].ToString());
            uData.user_exp = int.Parse(jd["exp"].ToString());
            uData.user_total_play = int.Parse(jd["total_play"].ToString());
            uData.user_total_win = int.Parse(jd["total_win"].ToString());
            // int.Parse accepts only whole numbers, so a rate sent as "0.5" throws here and leaves
            // high_score and every field after it at defaults.
            uData.user_total_win_rate = int.Parse(jd["total_win_rate"].ToString());
            uData.user_high_score = int.Parse(jd["high_score"].ToString());
            uData.user_high_round = int.Parse(jd["high_round"].ToString());
            uData.user_avatars = string.Empty + jd["avatars"];
            uData.user_balls = string.Empty + jd["balls"];
            uData.user_weekly_win_g = int.Parse(jd["weekly_win_G"].ToString());
            uData.user_weekly_play = int.Parse(jd["weekly_play"].ToString());
            uData.user_weekly_win_rate = int.Parse(jd["weekly_win_rate"].ToString());
        }
        catch 
        {

        }

        return uData;
    }
    /// <summary>
    /// 房间内玩家数据
    /// </summary>
    /// <param name="fd"></param>
    /// <returns></returns>
    public static UserGameData GetUserGameData(LitJson.JsonData fd)
    {
        // Receives one role object already parsed by GetOnlineGameData. roleName is not read from
        // the JSON and stays null.
        UserGameData userData = new UserGameData();
        try
        {
            // A failing field leaves itself and the later ones at defaults, with nothing logged.
            userData.user_roleId = int.Parse(fd["roleId"].ToString());
            userData.user_nickyname = fd["nickyName"].ToString();
            userData.user_sex = int.Parse(fd["sex"].ToString());
            userData.icon = fd["icon"].ToString();
        }
        catch
        {

        }
        return userData;
    }
    /// <summary>
    /// 游戏具体操作是，由服务器传过来的文件
    /// </summary>
    /// <param name="fd"></param>
    /// <returns></returns>
    public static OnlineGameData GetOnlineGameData(string fd)
    {
        // The text is parsed outside the try, so malformed JSON throws to the caller. Field errors
        // inside the try are logged and the partly filled object is returned.
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(fd);
        OnlineGameData onlineGame = new OnlineGameData();
        try
        {
            // If roleA's id equals the local user's id, roleA becomes blue and roleB red;
            // otherwise roleB is taken as blue without checking its id. Example: user_roleId 42
            // and roleA.roleId 42 give blueData from roleA.
            if (jd["roleA"]["roleId"].Equals((LitJson.JsonData)userData.user_roleId))
            {
                //蓝色 
                onlineGame.redData = GetUserGameData(jd["roleB"]);
                onlineGame.blueData = GetUserGameData(jd["roleA"]);
            }
            else
            {
                onlineGame.redData = GetUserGameData(jd["roleA"]);
                onlineGame.blueData = GetUserGameData(jd["roleB"]);
            }
            onlineGame.roleId = int.Parse(jd["roleId"].ToString());
            onlineGame.roomId = int.Parse(jd["roomId"].ToString());
            onlineGame.maxGold = int.Parse(jd["maxGold"].ToString());
            onlineGame.random_number = int.Parse(jd["random_number"].ToString());
            onlineGame.roomTypeId = int.Parse(jd["roomTypeId"].ToString());
            onlineGame.msg = jd["msg"].ToString();
            // The background comes from the current siteNumber, not from the JSON, so the site
            // must be chosen before this parse.
            onlineGame.gameMap = GetGameMap();
        }
        catch (Exception e)
        {
            Debug.LogError("读取出错"+e);
            
        }
        return onlineGame;
    }
    /// <summary>
    /// 游戏数据结算
    /// </summary>
    /// <param name="fd"></param>
    /// <returns></returns>
    public static GameSettlement GetGameSettlement(string fd)
    {
        // Malformed text throws to the caller, and a failing field silently leaves itself and the
        // fields parsed after it at 0.
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(fd);
        GameSettlement gameResult = new GameSettlement();
        try
        {
            gameResult.roomId = int.Parse(jd["roomId"].ToString());
            gameResult.winnerId = int.Parse(jd["winnerId"].ToString());
            gameResult.loserId = int.Parse(jd["loserId"].ToString());
            gameResult.winerExp = int.Parse(jd["winerExp"].ToString());
            gameResult.loserEXP = int.Parse(jd["loserEXP"].ToString());
            gameResult.cost = int.Parse(jd["cost"].ToString());
            gameResult.rewards = int.Parse(jd["rewards"].ToString());
            gameResult.gold = int.Parse(jd["gold"].ToString());
        }
        catch 
        {
        }
        return gameResult;
    }


    /// <summary>
    /// Maps each site from Zreo to Seven onto its own background under GAME_beijing. Eight, or any
    /// value without a case, passes an empty path to Resources.Load.
    /// </summary>
    public static Sprite GetGameMap()
    {
        string mapPath = string.Empty;
        switch (siteNumber)
        {
            case GoldSite.Zreo:
                mapPath = "GAME_beijing/A1_liebing";
                break;
            case GoldSite.One:
                mapPath = "GAME_beijing/A2_xiashi";
                break;
            case GoldSite.Two:
                mapPath = "GAME_beijing/A3_zhongshi";
                break;
            case GoldSite.Three:
                mapPath = "GAME_beijing/A4_shangshi";
                break;
            case GoldSite.Four:
                mapPath = "GAME_beijing/A5_shangwei";
                break;
            case GoldSite.Five:
                mapPath = "GAME_beijing/A6_zhongwei";
                break;
            case GoldSite.Six:
                mapPath = "GAME_beijing/A7_shaowei";
                break;
            case GoldSite.Seven:
                mapPath = "GAME_beijing/A8_shaoxiao";
                break;
            case GoldSite.Eight:
                mapPath = string.Empty;
                break;
        }
        return Resources.Load<Sprite>(mapPath);
    }
    #endregion
	
	/// <summary>
	/// Zreo, One and Two give 0, Three to Seven give 1, and Eight gives 2; for example,
	/// GoldSite.Five returns 1.
	/// </summary>
	public static int GetPoolInitRound()
    {
        int round = 0;
        if(siteNumber==GoldSite.Three|| siteNumber == GoldSite.Four|| siteNumber == GoldSite.Five|| siteNumber == GoldSite.Six||siteNumber == GoldSite.Seven)
        {
            round = 1;
        }else if (siteNumber == GoldSite.Eight)
        {
            round = 2;
        }
        return round;
    }

	/// <summary>
	/// Returns the site's position 0 to 8, from Zreo to Eight; for example, Four gives 4. An
	/// unmatched value falls back to 0, the same result as Zreo.
	/// </summary>
	public static int ObjTagat()
    {
        int i = 0;
        switch (siteNumber)
        {
            case GoldSite.Zreo:
                i = 0;
                break;
            case GoldSite.One:
                i = 1;
                break;
            case GoldSite.Two:
               i = 2;
                break;
            case GoldSite.Three:
               i = 3;
                break;
            case GoldSite.Four:
                i = 4;
                break;
            case GoldSite.Five:
                i = 5;
                break;
            case GoldSite.Six:
                i =6;
                break;
            case GoldSite.Seven:
                i= 7;
                break;
            case GoldSite.Eight:
                i = 8;
                break;
        }
        return i;
    }
}
/// <summary>
/// 用户信息
/// </summary>
public class UserData
{
    /// <summary>
    /// Filled by GetUserData, which sets only the first seven fields, and by GetUpdateUserData.
    /// Fields a parser does not reach keep their defaults, 0 or null.
    /// </summary>
    public string user_nickyName;
    public int user_roleId;
    public int user_diamond;
    public int user_gold;
    public int user_level;
    public int user_level_exp;
    public int user_exp;
    public int user_total_play;
    public int user_total_win;
    public int user_high_score;
    public int user_high_round;
    public string user_avatars; // 头像编号，使用"|"分隔各项编号（1:正常,2:动画,3:开心,4:生气）
    public string user_balls; //小球编号，使用"|"分隔各项编号
	 public int user_weekly_win_g;
    public int user_weekly_play; 
    public int user_weekly_win_rate; 
    public int user_total_win_rate; 
}
public class UserGameData
{
    public string user_nickyname; //昵称
    public int user_roleId; //玩家ID
    public int user_sex; //性别
    public string icon; //头像
	 /// <summary>
	 /// Not set by GetUserGameData.
	 /// </summary>
	 public string roleName; //角色名称
}
/// <summary>
/// 游戏结算
/// </summary>
public class GameSettlement
{
    /// <summary>
    /// Filled by GetGameSettlement; a parse failure leaves the failing field and every field parsed
    /// after it at 0.
    /// </summary>
    public int roomId;
    public int winnerId;
    public int loserId;
    public int gold; //服务器 消费的金币
	public int rewards; //服务器 奖励的金币
    public int winerExp;
    public int loserEXP;
    public int cost; //个人 消费的金币
}

public class OnlineGameData
{
    public int maxGold;
    public string msg;
    public int roomTypeId; //1:金币场 6:砖石场
    public int roomId; //房间ID
    public int roleId; //玩家ID
    public int random_number; //洗牌卡数量
    /// <summary>
    /// Taken from roleA and roleB, in the order chosen by comparing roleA's id with the local
    /// user's id in GetOnlineGameData.
    /// </summary>
    public UserGameData redData;
    public UserGameData blueData;
    /// <summary>
    /// Loaded from siteNumber at parse time rather than read from the room JSON.
    /// </summary>
    public Sprite gameMap;
}
