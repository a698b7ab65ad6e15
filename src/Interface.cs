/*
 * Declares single-method callback contracts: round end, a prop with its GameObject, damage with an
 * attack value, server text, and network sync.
 */
using UnityEngine;

public interface IOverRound {
    void OnOverRound();
}
public interface IPropHandler
{
    void OnProp(GameObject obj);
}
public interface IDamageHandler
{
    void OnDamage(int atk);
}
public interface IRecieveFromServer
{
    void OnRecieve(string funcbody);
}
public interface INetSyncHandler
{
    void OnSync(string state, TransferMessage im);//网络同步接口
}
