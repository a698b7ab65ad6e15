// Stand-in for Unity's WWW: a real HTTP GET on a worker thread, with the URL's host[:port] mapped through ConsolePlayer.HostMap.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        volatile bool done;
        byte[] data = new byte[0];
        string err;

        public WWW(string url)
        {
            string target = MapUrl(url, out err);
            if (err != null) { done = true; return; }
            Thread worker = new Thread(() => Fetch(target)) { IsBackground = true, Name = "WWW" };
            worker.Start();
        }

        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1 : 0; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return done ? Encoding.UTF8.GetString(data) : ""; } }

        // A texture from the downloaded bytes (PNG size when they are a PNG).
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(8, 8);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public override bool keepWaiting { get { return !done; } }

        // The URL with its host[:port] replaced per HostMap ("host:port" first, then "host");
        // an unmapped host that is not loopback is refused with an error.
        static string MapUrl(string url, out string error)
        {
            error = null;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                error = "unsupported URL: " + url;
                return null;
            }
            string to = null;
            if (ConsolePlayer.HostMap != null
                && !ConsolePlayer.HostMap.TryGetValue(uri.Host + ":" + uri.Port, out to))
                ConsolePlayer.HostMap.TryGetValue(uri.Host, out to);
            UriBuilder b = new UriBuilder(uri);
            if (to != null)
            {
                int colon = to.LastIndexOf(':');
                b.Host = colon < 0 ? to : to.Substring(0, colon);
                if (colon >= 0) b.Port = int.Parse(to.Substring(colon + 1));
            }
            IPAddress ip;
            if (b.Host != "localhost" && !(IPAddress.TryParse(b.Host, out ip) && IPAddress.IsLoopback(ip)))
            {
                error = "Cannot resolve destination host (not mapped to this machine): " + uri.Host;
                return null;
            }
            return b.Uri.AbsoluteUri;
        }

        void Fetch(string url)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Proxy = null;
                req.Timeout = 15000;
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    data = ReadAll(resp);
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                // An HTTP error status: its body is kept, the error names the status as Unity's does.
                using (HttpWebResponse resp = (HttpWebResponse)e.Response)
                {
                    err = (int)resp.StatusCode + " " + resp.StatusDescription;
                    try { data = ReadAll(resp); } catch (Exception) { }
                }
            }
            catch (Exception e)
            {
                err = e.Message;
            }
            done = true;
        }

        static byte[] ReadAll(HttpWebResponse resp)
        {
            MemoryStream m = new MemoryStream();
            using (Stream s = resp.GetResponseStream()) s.CopyTo(m);
            return m.ToArray();
        }
    }
}
