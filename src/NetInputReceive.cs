/*
 * Listens on transfer and, for messages named Exit, passes the negated x,y vector to
 * InputManager.ExitInputRed; other names and any parse failure are ignored.
 */
using UnityEngine;

public  class NetInputReceive : MonoBehaviour, IRecieveFromServer{

    private InputManager im;
    private string exitMsgName = "Exit";
    // Use this for initialization
    void Start () {
        // Cached before registering, so it is set before any message is dispatched.
        im = GetComponent<InputManager>();
        NetManager.instance.RegisterFromServer(this, "transfer");

    }

    void OnDestroy()
    {
        NetManager.instance.UnRegisterFromServer(this, "transfer");
    }

    public void OnRecieve(string jd)
    {
        try
        {
            TransferMessage message = LitJson.JsonMapper.ToObject<TransferMessage>(jd);
            if (message.msgName == exitMsgName)
            {
                Vector2 vec = new Vector2((float)message.x, (float)message.y);
                im.ExitInputRed(-vec);
            }
        }
        catch {
            return;
        }
    }
}
