using UnityEngine;

/// <summary>
/// 记录性格
/// </summary>
public enum Character
{
    Natural,//自然
    Yandere,//病娇
    Tsundere,//傲娇
    Scheming,//腹黑
    Reticence,//闷骚
    Sister //妹子
}
/// <summary>
/// 记录阵营
/// </summary>
public enum Camp
{
    Blue,
    Red
}
/// <summary>
/// 记录游戏模式
/// </summary>
public enum GameMode
{
    Single,//人机模式
    Double,//双人模式
    Debug//测试Debug模式
}
/// <summary>
/// 记录门槛数据
/// </summary>
public enum GoldSite
{
    Zreo = 500,
    One = 1000,
    Two = 5000,
    Three = 25000,
    Four = 100000,
    Five = 500000,
    Six = 1000000,
    Seven = 2500000,
    Eight = 5000000,
}

public class StaticData {
    public const float setPosXAsis = 4.4f;
    public const float xAsis = 5f;
}

/// <summary>
/// 记录联网模式（GlobleData.netMode 的取值）
/// </summary>
public class NetGameMode {
    public const int Net = 1;
}

/// <summary>
/// 音乐开关（PlayerPrefs "MusicState" 的取值）
/// </summary>
public enum AudioState
{
    Open,
    Close
}
