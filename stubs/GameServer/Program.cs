// Stand-in for the game's server: the start command and the host that runs its HTTP side (hosts.txt,
// the store catalog and its pictures) and its two TCP ports of the game protocol (GameProtocol.cs).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int http = 8780, tcp1 = 8781, tcp2 = 8782;
            string data = "server-data";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--http") http = int.Parse(args[i + 1]);
                else if (args[i] == "--tcp")
                {
                    string[] p = args[i + 1].Split(',');
                    tcp1 = int.Parse(p[0]);
                    tcp2 = int.Parse(p[1]);
                }
                else if (args[i] == "--data") data = args[i + 1];
            }
            GameServerHost host = new GameServerHost(http, tcp1, tcp2, data);
            host.Start();
            Console.WriteLine("GameServer: http 127.0.0.1:" + http + ", tcp " + tcp1 + "," + tcp2 + ", data " + Path.GetFullPath(data));
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class GameServerHost
    {
        readonly int httpPort, tcpPort1, tcpPort2;
        readonly string catalogDir;
        readonly GameProtocol game;
        HttpListener http;

        public GameServerHost(int httpPort, int tcpPort1, int tcpPort2, string dataDir)
        {
            this.httpPort = httpPort;
            this.tcpPort1 = tcpPort1;
            this.tcpPort2 = tcpPort2;
            // CodeBase, not Location: a test runner may run a shadow copy of this assembly without data/.
            catalogDir = Path.Combine(Path.GetDirectoryName(new Uri(typeof(GameServerHost).Assembly.CodeBase).LocalPath), "data");
            game = new GameProtocol(dataDir, catalogDir);
        }

        public void Start()
        {
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            http.Start();
            new Thread(ServeHttp) { IsBackground = true }.Start();
            TcpListener[] listeners = new[] { new TcpListener(IPAddress.Loopback, tcpPort1), new TcpListener(IPAddress.Loopback, tcpPort2) };
            foreach (TcpListener listener in listeners)
            {
                listener.Start();
                new Thread(() => Accept(listener)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Who moves first in the rooms matched from now on: null at random, true the player who queued first (for tests).</summary>
        public bool? FirstQueued { set { game.firstQueued = value; } }

        void Accept(TcpListener listener)
        {
            try
            {
                while (true) game.Open(listener.AcceptSocket());
            }
            catch (Exception) { } // the listener was stopped
        }

        void ServeHttp()
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = http.GetContext(); }
                catch (Exception) { return; } // the listener was closed
                try
                {
                    byte[] body = Answer(c.Request.Url.AbsolutePath);
                    if (body == null) c.Response.StatusCode = 404;
                    else c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
                catch (Exception e) { Console.WriteLine("http: " + e.Message); }
            }
        }

        /// <summary>/hosts.txt names the two TCP ports; any other path is a file under data/ (the catalog as NAME.json).</summary>
        byte[] Answer(string path)
        {
            if (path == "/hosts.txt")
                return System.Text.Encoding.ASCII.GetBytes("127.0.0.1 " + tcpPort1 + "\n127.0.0.1 " + tcpPort2 + "\n");
            if (path.Contains("..")) return null;
            string file = Path.Combine(catalogDir, path.TrimStart('/'));
            if (!File.Exists(file)) file += ".json";
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
    }
}
