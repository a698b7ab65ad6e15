// Stand-in for the game's server: the TCP game protocol as the client's NetManager speaks it, with the
// accounts, the match queue per stake and the rooms. A packet is a 4-byte little-endian length (JSON
// bytes + 5), a type byte, then UTF-8 JSON ["name", body]; replies carry the body as a JSON string.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    class Session
    {
        public Socket socket;
        public readonly BlockingCollection<byte[]> outbox = new BlockingCollection<byte[]>();
        public Account account;
        public Room room, lastRoom;
        public bool closed;
    }

    class Room
    {
        public int id, stake, first;
        public Session a, b;
        public Account accA, accB;
        public bool settled;
    }

    class GameProtocol
    {
        const int MaxJson = 1019; // a packet fits the client's 1024-byte receive buffer
        readonly object gate = new object();
        readonly Accounts accounts;
        readonly Dictionary<int, Session> waiting = new Dictionary<int, Session>();
        readonly Random random = new Random();
        internal bool? firstQueued;
        int lastRoomId;

        public GameProtocol(string dataDir, string catalogDir) { accounts = new Accounts(dataDir, catalogDir); }

        public void Open(Socket socket)
        {
            Session s = new Session { socket = socket };
            new Thread(() => SendLoop(s)) { IsBackground = true }.Start();
            // No greeting: the Receive that NetManager.SocketConnet blocks on after connecting hands
            // the first reply (login_rsp) on like any other.
            new Thread(() => ReadLoop(s)) { IsBackground = true }.Start();
        }

        #region packets

        /// <summary>One packet at a time, 30 ms apart.</summary>
        void SendLoop(Session s)
        {
            try
            {
                foreach (byte[] p in s.outbox.GetConsumingEnumerable())
                {
                    s.socket.Send(p);
                    Thread.Sleep(30);
                }
            }
            catch (Exception) { lock (gate) Close(s); }
        }

        void ReadLoop(Session s)
        {
            try
            {
                byte[] head = new byte[4];
                while (true)
                {
                    Read(s.socket, head);
                    int len = BitConverter.ToInt32(head, 0) - 4;
                    if (len < 1 || len > 1 << 20) break;
                    byte[] rest = new byte[len];
                    Read(s.socket, rest);
                    string text = Encoding.UTF8.GetString(rest, 1, len - 1);
                    lock (gate)
                    {
                        try { Handle(s, text); }
                        catch (Exception e) { Console.WriteLine("server: " + text + " -> " + e.Message); }
                    }
                }
            }
            catch (Exception) { }
            lock (gate) Close(s);
        }

        static void Read(Socket socket, byte[] buf)
        {
            for (int got = 0; got < buf.Length;)
            {
                int n = socket.Receive(buf, got, buf.Length - got, SocketFlags.None);
                if (n == 0) throw new SocketException();
                got += n;
            }
        }

        void Close(Session s)
        {
            if (s.closed) return;
            s.closed = true;
            Unqueue(s);
            s.room = null;
            s.outbox.CompleteAdding();
            s.socket.Close();
        }

        /// <summary>Sends ["name","{...}"]; one too long for the client goes as ["name",{...}] (its fallback parse), else is dropped.</summary>
        void Send(Session s, string name, string bodyJson)
        {
            JsonData packet = new JsonData();
            packet.Add(name);
            packet.Add(bodyJson);
            string json = packet.ToJson();
            if (Encoding.UTF8.GetByteCount(json) > MaxJson) json = "[\"" + name + "\"," + bodyJson + "]";
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            if (bytes.Length > MaxJson)
            {
                Console.WriteLine("server: " + name + " too long for the client (" + bytes.Length + " bytes), dropped");
                return;
            }
            byte[] p = new byte[bytes.Length + 5];
            BitConverter.GetBytes(bytes.Length + 5).CopyTo(p, 0);
            p[4] = 2;
            bytes.CopyTo(p, 5);
            if (!s.closed) s.outbox.Add(p);
        }

        void Send(Session s, string name, JsonData body) { Send(s, name, body.ToJson()); }

        static JsonData Obj(string key, string value)
        {
            JsonData d = new JsonData();
            d[key] = value;
            return d;
        }

        static JsonData Get(JsonData body, string key)
        {
            return body != null && body.IsObject && body.ContainsKey(key) ? body[key] : null;
        }

        static int Int(JsonData body, string key)
        {
            int v;
            JsonData d = Get(body, key);
            return d != null && int.TryParse(d.ToString(), out v) ? v : 0;
        }

        static string Str(JsonData body, string key)
        {
            JsonData d = Get(body, key);
            return d == null ? "" : d.ToString();
        }

        #endregion

        #region messages

        /// <summary>Splits ["name", body] (the client sends the body as an object): it may be missing or broken.</summary>
        void Handle(Session s, string text)
        {
            int q1 = text.IndexOf('"'), q2 = q1 < 0 ? -1 : text.IndexOf('"', q1 + 1);
            if (q2 < 0) return;
            string name = text.Substring(q1 + 1, q2 - q1 - 1);
            int comma = text.IndexOf(',', q2), end = text.LastIndexOf(']');
            string raw = comma < 0 || end < comma ? "" : text.Substring(comma + 1, end - comma - 1).Trim();
            JsonData body = null;
            try { body = raw == "" ? null : JsonMapper.ToObject(raw); }
            catch (Exception) { body = null; }
            if (name != "heart_beat") Console.WriteLine("server <- " + name + " " + raw);

            switch (name)
            {
                case "login": Login(s, body); break;
                case "facebook_login": FacebookLogin(s, body); break;
                case "role": Send(s, "role_rsp", s.account == null ? Obj("err", "not_login") : Role(s)); break;
                case "match": Match(s, Int(body, "gold")); break;
                case "match_cancel": Unqueue(s); break;
                case "select_transfer":
                case "transfer": Relay(s, name, raw); break;
                case "quit_room_req": s.room = null; break;
                case "report_req": Report(s, Int(body, "winner_Id"), Int(body, "loser_Id")); break;
                case "report": Played(s, Int(body, "winner"), Int(body, "loser")); break;
                case "report_endless_req": Endless(s, Int(body, "maxScore"), Int(body, "maxRound")); break;
                case "rank": Send(s, "rank_rsp", Rank()); break;
                case "googleplay_pay": Pay(s, Str(body, "productId")); break;
                case "heart_beat": break;
            }
        }

        /// <summary>login_rsp: the account of this openid, made on first sight; an account with a token wants that token.</summary>
        void Login(Session s, JsonData body)
        {
            string openid = Str(body, "openid"), token = Str(body, "token");
            Account a = openid == "" ? null : accounts.Find(openid) ?? accounts.Create(openid, token, Str(body, "plat"));
            if (a == null || (a.token != "" && a.token != token))
            {
                Send(s, "login_rsp", Obj("err", "fail"));
                return;
            }
            s.account = a;
            Send(s, "login_rsp", UserData(a, "ok"));
        }

        /// <summary>facebook_login_rsp: the account of this Facebook id (made or given the new token) for the next login.</summary>
        void FacebookLogin(Session s, JsonData body)
        {
            string openid = Str(body, "openid"), token = Str(body, "token");
            if (openid == "" || token == "")
            {
                Send(s, "facebook_login_rsp", Obj("err", "fail"));
                return;
            }
            Account a = accounts.Find(openid) ?? accounts.Create(openid, token, "facebook");
            a.token = token;
            a.plat = "facebook";
            accounts.Save();
            JsonData d = Obj("err", "ok");
            d["nickyname"] = a.nickyName;
            d["openId"] = a.openid;
            d["token"] = a.token;
            d["plat"] = a.plat;
            Send(s, "facebook_login_rsp", d);
        }

        /// <summary>The keys GlobleData.GetUserData reads (login_rsp, report_rsp).</summary>
        static JsonData UserData(Account a, string err)
        {
            JsonData d = Obj("err", err);
            d["roleId"] = a.roleId;
            d["diamond"] = a.diamond;
            d["gold"] = a.gold;
            d["level"] = a.level;
            d["level_exp"] = a.level * 100;
            d["exp"] = a.exp;
            return d;
        }

        /// <summary>role_rsp: the keys of GlobleData.GetUpdateUserData and RequestInfo.</summary>
        static JsonData Role(Session s)
        {
            Account a = s.account;
            Accounts.Roll(a);
            JsonData d = UserData(a, "ok");
            d["nickyName"] = a.nickyName;
            d["sex"] = a.sex;
            d["total_play"] = d["battleCount"] = a.total_play;
            d["total_win"] = d["winCount"] = a.total_win;
            d["total_win_rate"] = Accounts.Rate(a.total_win, a.total_play);
            d["high_score"] = d["maxScore"] = a.high_score;
            d["high_round"] = d["maxRound"] = a.high_round;
            d["avatars"] = a.avatars;
            d["balls"] = a.balls;
            d["weekly_win_G"] = d["goldPerWeek"] = a.weekly_win_G;
            d["weekly_play"] = a.weekly_play;
            d["weekly_win_rate"] = Accounts.Rate(a.weekly_win, a.weekly_play);
            d["gem"] = a.diamond;
            d["roomSvrId"] = "127.0.0.1:" + ((System.Net.IPEndPoint)s.socket.LocalEndPoint).Port;
            d["roomId"] = s.room == null ? "" : "" + s.room.id;
            return d;
        }

        /// <summary>match {gold = stake}: waits for a second player at that stake, then match_rsp and enter_room_rsp to both.</summary>
        void Match(Session s, int stake)
        {
            Unqueue(s);
            s.room = null;
            if (s.account == null || stake <= 0 || s.account.gold < stake)
            {
                JsonData fail = Obj("err", "fail");
                fail["msg"] = s.account == null ? "not logged in" : "not enough gold for " + stake;
                Send(s, "match_rsp", fail);
                return;
            }
            Session other;
            if (!waiting.TryGetValue(stake, out other) || other.account.roleId == s.account.roleId)
            {
                waiting[stake] = s;
                return;
            }
            waiting.Remove(stake);
            Room r = new Room { id = ++lastRoomId, stake = stake, a = other, b = s, accA = other.account, accB = s.account };
            r.first = (firstQueued ?? random.Next(2) == 0) ? r.accA.roleId : r.accB.roleId;
            other.room = other.lastRoom = s.room = s.lastRoom = r;
            foreach (Session to in new[] { other, s })
            {
                JsonData d = Obj("err", "ok");
                d["roleA"] = Player(r.accA);
                d["roleB"] = Player(r.accB);
                d["roleId"] = to.account.roleId;
                d["roomId"] = r.id;
                d["maxGold"] = stake;
                d["random_number"] = r.first;
                d["roomTypeId"] = 1; // 1: gold room
                d["msg"] = "room " + r.id + ", stake " + stake;
                Send(to, "match_rsp", d);
            }
            foreach (Session to in new[] { other, s })
            {
                JsonData d = new JsonData();
                d["a_id"] = r.accA.roleId;
                d["b_id"] = r.accB.roleId;
                d["random_number"] = to.account.roleId == r.first ? 0 : 1;
                Send(to, "enter_room_rsp", d);
            }
        }

        static JsonData Player(Account a)
        {
            JsonData d = new JsonData();
            d["roleId"] = a.roleId;
            d["nickyName"] = a.nickyName;
            d["sex"] = a.sex;
            d["icon"] = a.avatars.Split('|')[0];
            return d;
        }

        void Unqueue(Session s)
        {
            foreach (int stake in waiting.Where(w => w.Value == s).Select(w => w.Key).ToList()) waiting.Remove(stake);
        }

        /// <summary>select_transfer and transfer go as they came to the other player while both are in the room.</summary>
        void Relay(Session s, string name, string raw)
        {
            Room r = s.room;
            if (r == null || raw == "") return;
            Session other = r.a == s ? r.b : r.a;
            if (other.room == r) Send(other, name, raw);
        }

        /// <summary>report_req: the first report naming the room's two players settles the stake; report_rsp gives the sender's data.</summary>
        void Report(Session s, int winner, int loser)
        {
            Room r = s.room ?? s.lastRoom;
            bool roomPlayers = r != null && winner != loser && (winner == r.accA.roleId || winner == r.accB.roleId) && (loser == r.accA.roleId || loser == r.accB.roleId);
            if (roomPlayers && !r.settled)
            {
                r.settled = true;
                Account w = accounts.ById(winner), l = accounts.ById(loser);
                Accounts.Roll(w);
                w.gold += r.stake;
                w.weekly_win_G += r.stake;
                l.gold = Math.Max(0, l.gold - r.stake);
                accounts.Save();
            }
            if (s.account != null) Send(s, "report_rsp", UserData(s.account, roomPlayers ? "ok" : "fail"));
        }

        /// <summary>report {winner} or {loser} from the online game-over screen: the sender's games and wins.</summary>
        void Played(Session s, int winner, int loser)
        {
            Account a = s.account;
            if (a == null || (winner != a.roleId && loser != a.roleId)) return;
            Accounts.Roll(a);
            a.total_play++;
            a.weekly_play++;
            if (winner == a.roleId)
            {
                a.total_win++;
                a.weekly_win++;
            }
            accounts.Save();
        }

        void Endless(Session s, int score, int round)
        {
            if (s.account == null) return;
            s.account.high_score = Math.Max(s.account.high_score, score);
            s.account.high_round = Math.Max(s.account.high_round, round);
            accounts.Save();
        }

        /// <summary>rank_rsp: the top accounts by online wins (vs) and by single-player best score (single).</summary>
        JsonData Rank()
        {
            JsonData d = Obj("err", "ok");
            d["vs"] = Top(a => a.total_win);
            d["single"] = Top(a => a.high_score);
            return d;
        }

        JsonData Top(Func<Account, int> score)
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (Account a in accounts.All.OrderByDescending(score).ThenBy(a => a.roleId).Take(5))
            {
                JsonData e = new JsonData();
                e["roleId"] = a.roleId;
                e["nickyName"] = a.nickyName;
                e["score"] = score(a);
                list.Add(e);
            }
            return list;
        }

        /// <summary>
        /// googleplay_pay (Google's purchase data): Google Play can't be asked here to confirm the
        /// purchase, so like the billing stand-in it stays unpaid: "fail", nothing credited.
        /// </summary>
        void Pay(Session s, string product)
        {
            JsonData d = Obj("err", "fail");
            d["purchasedProductId"] = product;
            Send(s, "googleplay_rsp", d);
        }

        #endregion
    }
}
