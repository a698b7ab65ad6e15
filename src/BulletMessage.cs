/*
 * Plain data record for one bullet's position, direction, index and camp, carried in
 * TransferMessage.ButtleMsgList.
 */
using LitJson;
using UnityEngine;

//子弹消息类
public class BulletMessage {
    public string msgName;
    public double x;
    public double y;
    public double dirx;
    public double diry;
    public int index;
    public int camp;
}
