using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

/// <summary>
/// A scripted second player for tests: speaks the game's packet format (4-byte little-endian length =
/// JSON bytes + 5, a type byte, UTF-8 JSON ["name", body]) over TCP to the server stand-in.
/// </summary>
public class Peer : IDisposable
{
    readonly Socket socket;
    readonly List<KeyValuePair<string, string>> inbox = new List<KeyValuePair<string, string>>();
    public int RoleId;

    public Peer() : this(Play.TcpPort) { }

    public Peer(int port)
    {
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        socket.Connect("127.0.0.1", port);
        new Thread(ReadLoop) { IsBackground = true }.Start();
    }

    /// <summary>Sends ["name",body] with body inserted as it is (JSON text), or ["name"] when body is null.</summary>
    public void Send(string name, string body)
    {
        socket.Send(Frame(body == null ? "[\"" + name + "\"]" : "[\"" + name + "\"," + body + "]"));
    }

    /// <summary>One packet of that JSON text: its length + 5, the type byte, the UTF-8 bytes.</summary>
    public static byte[] Frame(string jsonText)
    {
        byte[] json = Encoding.UTF8.GetBytes(jsonText);
        byte[] p = new byte[json.Length + 5];
        BitConverter.GetBytes(json.Length + 5).CopyTo(p, 0);
        p[4] = 2;
        json.CopyTo(p, 5);
        return p;
    }

    /// <summary>The body (JSON text) of the first not yet taken packet of that name, waiting for it; null on timeout.</summary>
    public string WaitFor(string name, int timeoutMs = 5000)
    {
        DateTime until = DateTime.Now.AddMilliseconds(timeoutMs);
        lock (inbox)
        {
            while (true)
            {
                int i = inbox.FindIndex(m => m.Key == name);
                if (i >= 0)
                {
                    string body = inbox[i].Value;
                    inbox.RemoveAt(i);
                    return body;
                }
                int left = (int)(until - DateTime.Now).TotalMilliseconds;
                if (left <= 0) return null;
                Monitor.Wait(inbox, left);
            }
        }
    }

    /// <summary>Logs in as a guest of that openid; returns the login_rsp body and keeps RoleId.</summary>
    public JsonData Login(string openid)
    {
        Send("login", "{\"openid\":\"" + openid + "\",\"token\":\"\",\"plat\":\"guest\"}");
        string body = WaitFor("login_rsp");
        if (body == null) throw new TimeoutException("no login_rsp");
        JsonData d = JsonMapper.ToObject(body);
        if (d["err"].ToString() == "ok") RoleId = (int)d["roleId"];
        return d;
    }

    void ReadLoop()
    {
        try
        {
            byte[] head = new byte[4];
            while (true)
            {
                Read(head);
                byte[] rest = new byte[BitConverter.ToInt32(head, 0) - 4];
                Read(rest);
                JsonData j = JsonMapper.ToObject(Encoding.UTF8.GetString(rest, 1, rest.Length - 1));
                string body = j.Count < 2 || j[1] == null ? null : j[1].IsString ? (string)j[1] : j[1].ToJson();
                lock (inbox)
                {
                    inbox.Add(new KeyValuePair<string, string>((string)j[0], body));
                    Monitor.PulseAll(inbox);
                }
            }
        }
        catch (Exception) { } // closed
    }

    void Read(byte[] buf)
    {
        for (int got = 0; got < buf.Length;)
        {
            int n = socket.Receive(buf, got, buf.Length - got, SocketFlags.None);
            if (n == 0) throw new SocketException();
            got += n;
        }
    }

    public void Dispose() { socket.Close(); }
}
