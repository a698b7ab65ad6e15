/*
 * Message records serialized with LitJson for the server: TransferMessage is the shared payload of
 * transfer messages, whose fields are read according to msgName, while GameOverMessage and
 * GameExit are the report_req and quit_room_req bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransferMessage {
    //必须信息
    public string msgName;
    public double x;
    public double y;
    public double dirx;
    public double diry;
    public int index;
    public int camp;
	public int roun;

	//添加预制件的信息列表
	public List<SpawnMessage> prefabList = new List<SpawnMessage>();

	//添加子弹的信息列表
	public List<BulletMessage> ButtleMsgList =  new List<BulletMessage>();

    //构造函数
    public TransferMessage()
    {
    }
}

//需要添加的预制件
public class SpawnMessage
{
	public string prefabName;
	public int x;
	public int y;
	public int hp;
	public int maxHp;		
}


public class  GameOverMessage
{
    public int winner_Id;
    public int loser_Id;
}

public class GameExit
{
    public int roleId;
}
