/*
 * Owns the TCP connection to the game server and routes its messages. InitSocket picks the server
 * address, starts a background thread that connects and loops in SocketReceive, and schedules a
 * heartbeat each second. Each received packet is decoded, and DistributionMessage queues one
 * WaitForSend per listener registered for its function name; Update drains that queue on the main
 * thread about every 0.1 s. Sends are framed by GetDataPackage and written from the calling
 * thread. funcDict and waitforSend are static and touched by both threads, hence the locks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using LitJson;
using UnityEngine.SceneManagement;

//网络管理器，将客户端的消息网络传输，服务器的消息返回客户端
///<summary>
///NetManager负责管理与服务器的通讯
///使用时，需要向netmanager注册某个方法名的回调类，当
///服务器返回时，netmenager会调用这个类的onreceive方法
///</summary>

public class NetManager : MonoBehaviour {

	//必须单例
	public static NetManager instance = null;
	//记录方法名与回调类的字典
	public static Dictionary<string, List<IRecieveFromServer>> funcDict = new  Dictionary<string, List<IRecieveFromServer>>();
	//缓冲队列，用于确保m_func中储存的每个方法都会被刷新，而不至于由于网络负载过高导致访问网络过多时消息会被丢弃
	public static Queue<WaitForSend> waitforSend  = new Queue<WaitForSend>();

	public bool useLocalServer = false;

	int port;
    int port_2;
	private string serverIp;
    private string serverIp_2;
    private Socket socket;
    private IPAddress ip;
    private IPEndPoint iep;
    private string recvStr;
    private string sendStr;
    /// <summary>
    /// Grows in ReceivePacket for packets over 1024 bytes; SocketReceive and SocketConnet replace
    /// it with a fresh 1024-byte array before each read.
    /// </summary>
    private byte[] recvData = new byte[1024];
    private byte[] sendData = new byte[1024];
    private int recvLen;
    Thread connectThread;
    bool isInit = false;
    private float tempTime;
    private float TimeRate = 0.1f; // 缓冲刷新时间
	int sendCount = 0;


	void Awake()
	{
		instance = this;
    }


  
    // Update is called once per frame
    void Update()
    {
        // Subtracting TimeRate instead of zeroing keeps the leftover: with 0.03 s frames the
        // fourth frame reaches 0.12, drains the queue and carries 0.02 over.
        tempTime += Time.deltaTime;
        if (tempTime > TimeRate)
        {
            NetUpdate();
            tempTime -= TimeRate;
        }
    }

    void NetUpdate()
    {
        // Count is read without the lock; the receive thread only adds and only this loop
        // dequeues, so a positive count stays positive until dequeued here.
        while (waitforSend.Count > 0)
        {
            try
            {
                WaitForSend ws;
                lock (waitforSend)
                {
                    ws = waitforSend.Dequeue();
                }

                // A throwing listener is caught so the rest of the queue still drains; its message
                // is lost.
                ws.ir.OnRecieve(ws.jd);
            }
            catch
            {
                print("not exit");
            }
        }
    }

    #region  Network agent

    ///  <summary>
    ///  建立连接，设置接收方法
    /// </summary>
    public IEnumerator InitSocket()
    {
        if (false == isInit)
        {
            // Set before the first yield so a second call returns at once while this one runs;
            // reset on download failure, by SocketReceive when the first connect fails, and by
            // SocketQuit.
            isInit = true;
			//服务器地址初始化
			if (useLocalServer)
			{

				serverIp = "192.168.1.111";
				port = 2201;

			}
			else
			{
				//远程下载IP等设置
				WWW www = new WWW("http://hosts.example/hosts.txt");
				yield return www;
				if (www.error != null)
				{
					isInit = false;
					yield break;
				}
				string hosts = www.text;

				//将返回的字符串解析成数据
				string[] lines = hosts.Split('\n');
				// The text needs at least two lines of the form address, space, port: the first is
				// the primary server, the second the fallback. Shorter or malformed text throws
				// and ends the coroutine.
				string[] first = lines[0].Split(' ');
				string[] second = lines[1].Split(' ');

				string ip_1 = first[0];
				int port_1 = int.Parse(first[1]);

				string ip_2 = second[0];
				int port_2 = int.Parse(second[1]);

				serverIp = ip_1;
				port = port_1;
                serverIp_2 = ip_2;
                // this. is required because a local variable of the same name shadows the field.
                this.port_2 = port_2;
			}

            //设置ip与端口
            try
			{
                // Only a failure here, such as an unparsable address, switches to the second
                // address; a primary server that refuses the connection does not, because
                // connecting happens later on the receive thread.
                ip = IPAddress.Parse(serverIp);
                iep = new IPEndPoint(ip, port);
                //建立新线程负责不断接收服务器消息
                connectThread = new Thread(SocketReceive);
                connectThread.Start();
                InvokeRepeating("SendBeatToServer", 1.0f, 1.0f);
                Debug.Log(port + "start");
            }
            catch
            {
                ip = IPAddress.Parse(serverIp_2);
                iep = new IPEndPoint(ip, this.port_2);
                //建立新线程负责不断接收服务器消息
                connectThread = new Thread(SocketReceive);
                connectThread.Start();
                InvokeRepeating("SendBeatToServer", 1.0f, 1.0f);
                Debug.Log(this.port_2 + "start");
            }
            // The receive thread connects; wait for it (at most 5 s) so a message sent next is not lost.
            for (float waited = 0; (socket == null || !socket.Connected) && waited < 5f; waited += Time.unscaledDeltaTime)
            {
                // Unscaled delta time keeps the limit working when Time.timeScale is zero; on
                // timeout the coroutine simply ends.
                yield return null;
            }
        }

    }
    //各种类需要获取连接，以及接收服务器消息的时候，需调用Register
    //传进ir本身和想要接收的消息头
    //每个消息头可以注册多个调用方法，每次收到该消息头时会调用注册的所有接口
    //可以通过UnRegister接口进行删除
    public void UnRegisterFromServer(IRecieveFromServer ir, string funcName)
    {
        // Removes one occurrence of ir; an unknown name is only logged.
        List<IRecieveFromServer> lifr;
        lock (funcDict)
        {
            if (funcDict.ContainsKey(funcName))
            {
                lifr = funcDict[funcName];
                lifr.Remove(ir);

                funcDict[funcName] = lifr;
            }
            else
            {
                Debug.Log(ir + " no regisrer " + funcName);
            }
        }
    }

    //和Register相同
    public void RegisterFromServer(IRecieveFromServer ir, string funcName)
    {
        // A list is created on first use of a name. A listener added twice stays twice and
        // receives each message twice. funcDict is static, so registrations outlive the scene
        // unless removed.
        List<IRecieveFromServer> lifr = new List<IRecieveFromServer>();
        lock (funcDict)
        {
            if (funcDict.ContainsKey(funcName))
            {
                lifr = funcDict[funcName];
                lifr.Add(ir);
                funcDict[funcName] = lifr;
            }
            else
            {
                lifr.Add(ir);
                funcDict.Add(funcName, lifr);
            }
        }
    }

	public void DeleteFromServer(IRecieveFromServer ir, string funcName)
	{
        List<IRecieveFromServer> lifr;
        lock (funcDict)
        {
            // Unlike UnRegisterFromServer, an unregistered funcName throws KeyNotFoundException
            // here.
            lifr = funcDict[funcName];
            lifr.Remove(ir);
            funcDict[funcName] = lifr;
        }
    }

	#endregion

	#region socket protocol

	/// <summary>
	/// Runs on the receive thread. The message is expected as a JSON array of function name then
	/// body string; if that parse or the string casts fail, JsonTools extracts the two parts
	/// instead. Every registered listener gets its own entry with the same body, and a name without
	/// listeners is dropped.
	/// </summary>
	private void DistributionMessage(string str)
    {

		Debug.Log("receive : " + str);
        //将收到的消息拆解成为函数名和消息体
        string funcName = string.Empty;
        string funcBody = null;
        try
        {
            JsonData j = JsonMapper.ToObject(str);
            funcName = (string)j[0];
            funcBody = (string)j[1];
        }
        catch {
            funcName = JsonTools.GetFuncName(str);
            funcBody = JsonTools.GetFuncBody(str);
        }

        //如果字典中包含相关函数名
        lock (funcDict)
        {
            if (funcDict.ContainsKey(funcName))
            {
                List<IRecieveFromServer> lifr = funcDict[funcName];
                for(int i = 0 ; i < lifr.Count; i++)
                {
                    // Both locks are taken here in the order funcDict then waitforSend, while
                    // NetUpdate takes only waitforSend.
                    lock (waitforSend)
                    {
                        waitforSend.Enqueue(new WaitForSend( lifr[i], funcBody ));
                    }
                }
            }
        }
    }

	//在unity客户端中定义方法时可以调用以向服务器发送信息
#region Send message to server

    //这是最常用的方式，将服务器所要调用的方法名与所需传入的参数封装成为json格式
    public void SocketSend(string funcName, JsonData funcValue)
    {
        // Drops the message silently before InitSocket has run or when the device reports no
        // network.
        if (!isInit)
            return;
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;
        string sendStr = JsonTools.JsonDataToJson(funcName, funcValue);

        if(funcName!= "heart_beat")
            Debug.Log("send : " + sendStr);
        // The length passed is the UTF-8 byte count, so multibyte text is framed correctly; 2 is
        // the type byte.
        sendData = GetDataPackage(Encoding.UTF8.GetByteCount(sendStr), 2, sendStr);
        try
        {
            socket.Send(sendData, 0, sendData.Length, SocketFlags.None);
        }
        catch
        {
            // A failed send is treated as a lost connection and returns the player to Network_menu
            // unless already there.
            if(Application.loadedLevelName != "Network_menu")
            {
                SceneManager.LoadScene("Network_menu");
            }
            Debug.Log("断线");
        }
    }

    //对于仅仅需要传输字符串的消息，这为一种简便的方法，避免使用litjson反复转译
    public void SocketSend(string funcName, string funcValue)
    {
        // Unlike the JsonData overload, this one does not check isInit.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;
        string sendStr = JsonTools.StrToJson(funcName, funcValue);
        sendData = GetDataPackage(Encoding.UTF8.GetByteCount(sendStr), 2, sendStr);
        try
        {
            socket.Send(sendData, 0, sendData.Length, SocketFlags.None);
            Debug.Log(sendCount+ "success to send ： " + sendStr);
        }
        catch
        {
            Debug.Log(sendCount + "fail to send ： " + sendStr);
        }
        sendCount++;
    }
#endregion

#region Receive message from server

    //持续接收服务器的消息，并分發
    void SocketReceive()
    {
        // Runs on connectThread. The first packet after connecting is read and dispatched inside
        // SocketConnet, not by this loop.
        SocketConnet();
        // Never connected: NetManager is not initialised (nothing is sent, InitSocket may run again).
        if (!socket.Connected)
        {
            isInit = false;
        }
        while (socket.Connected)
        {
            recvData = new byte[1024];
            recvLen = ReceivePacket();
            // Zero means the server closed the connection; a reconnect is tried, and if connecting
            // fails the new socket is unconnected, which ends the loop and the thread.
            if (recvLen == 0)
            {
                SocketConnet();
                continue;
            }
            recvStr = GetJsonFromByte(recvData);
			DistributionMessage(recvStr);
        }
    }
    //每秒向服务器发送一个心跳包，以保证客户端不会断开
	void SendBeatToServer()
	{
			JsonData beatJd = new JsonData();
			// Goes through the JsonData overload, so heartbeats are skipped while isInit is false.
			SocketSend("heart_beat", beatJd);
	}

	//离开游戏后，结束socket线程，防止报错
    public void SocketQuit()
    {
        if (connectThread != null)
        {
            // Stops the receive thread before closing the socket, then clears isInit so InitSocket
            // can run again.
            connectThread.Interrupt();
            connectThread.Abort();
        }
        if (socket != null)
        {
            socket.Close();
        }
        isInit = false;
        Debug.Log("关闭连接");
    }

    void OnApplicationQuit()
    {
        SocketQuit();
    }


    //建立连接
    bool SocketConnet()
    {
        // Closes any earlier socket first so only one is open. Returns false when connecting or
        // decoding the first packet fails.
        if (socket != null)
        {
            socket.Close();
            socket = null;
        }
        try
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(iep);
        }
        catch
        {
            return false;
        }
        recvData = new byte[1024];
        recvLen = ReceivePacket();
        try
        {
            recvStr = GetJsonFromByte(recvData);
            DistributionMessage(recvStr);
        }
        catch
        {
            return false;
        }
        return true;
    }

    // Reads one whole packet into recvData: the 4-byte length (of the whole packet), then the rest; 0 when the server closed.
    int ReceivePacket()
    {
        // The header counts itself: a header of 1500 resizes the buffer to 1500, and the loop
        // reads on until all 1500 bytes, header included, are in.
        int got = 0;
        int len = 4;
        while (got < len)
        {
            int n = socket.Receive(recvData, got, len - got, SocketFlags.None);
            if (n == 0)
                return 0;
            got += n;
            if (got == 4)
            {
                len = BitConverter.ToInt32(recvData, 0);
                if (len > recvData.Length)
                    Array.Resize(ref recvData, len);
            }
        }
        return got;
    }
#endregion

#region Byte convert

//此二方法干扰uint与byte数组转化，用以传输JSON数组
    byte[] GetDataPackage(int msgLength, int type, string json)
    {
        // Layout is a 4-byte total length, one type byte, then the UTF-8 JSON: a 10-byte JSON
        // gives length 15 and a 15-byte array.
        byte[] length = BitConverter.GetBytes(msgLength + 5);

        byte[] str = Encoding.UTF8.GetBytes(json);
        byte[] typeBytes = new byte[1];
        typeBytes[0] = (byte)type;

        byte[] totalBytes = new byte[5 + str.Length];
        length.CopyTo(totalBytes, 0);
        typeBytes.CopyTo(totalBytes, 4);
        str.CopyTo(totalBytes, 5);

        return totalBytes;
    }

    string GetJsonFromByte(byte[] totalByte)
    {
        // Reverses GetDataPackage: subtracts the 5 header bytes and skips the type byte at offset
        // 4. Copies from the recvData field; both callers pass that same array.
        int len = BitConverter.ToInt32(totalByte, 0) - 5;


        byte[] str = new byte[len];
        Array.Copy(recvData, 5, str, 0, len);

        return Encoding.UTF8.GetString(str);
    }



    #endregion

	#endregion

    /// <summary>
    /// Pairs a listener with the body string it receives when NetUpdate drains the queue.
    /// </summary>
    public struct WaitForSend
    {
        public IRecieveFromServer ir;
        public string jd;

        public WaitForSend(IRecieveFromServer ir, string jd)
        {
            this.ir = ir;
            this.jd = jd;
        }
    }
}
