// Stand-in for the game's server: its accounts, one per openid, kept in DATADIR/accounts.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class Account
    {
        public int roleId;
        public string openid, token, plat, nickyName, avatars, balls;
        public int sex, gold, diamond, level, exp, total_play, total_win, high_score, high_round;
        public int week, weekly_win_G, weekly_play, weekly_win;
    }

    class Accounts
    {
        readonly string file;
        readonly string catalogDir;
        public readonly List<Account> All;

        public Accounts(string dataDir, string catalogDir)
        {
            Directory.CreateDirectory(dataDir);
            file = Path.Combine(dataDir, "accounts.json");
            this.catalogDir = catalogDir;
            All = File.Exists(file) ? JsonMapper.ToObject<List<Account>>(File.ReadAllText(file)) : new List<Account>();
        }

        public Account Find(string openid) { return All.FirstOrDefault(a => a.openid == openid); }

        public Account ById(int roleId) { return All.FirstOrDefault(a => a.roleId == roleId); }

        /// <summary>A new account: 10000 gold, 10 diamonds, level 1, owning the catalog's free avatars and balls.</summary>
        public Account Create(string openid, string token, string plat)
        {
            Account a = new Account { openid = openid, token = token ?? "", plat = plat ?? "guest", gold = 10000, diamond = 10, level = 1 };
            a.roleId = All.Count == 0 ? 10001 : All.Max(x => x.roleId) + 1;
            a.nickyName = (a.plat == "facebook" ? "FB" : "Guest") + a.roleId;
            a.avatars = Free("avatar_Info", "avatar", "avatarId");
            a.balls = Free("bullet_Gold_Info", "bullet_Gold", "bulletGoldId");
            All.Add(a);
            Save();
            return a;
        }

        string Free(string catalog, string list, string id)
        {
            JsonData items = JsonMapper.ToObject(File.ReadAllText(Path.Combine(catalogDir, catalog + ".json")))[list];
            List<string> ids = new List<string>();
            foreach (JsonData item in items)
                if (item["price"].ToString() == "0") ids.Add(item[id].ToString());
            return string.Join("|", ids);
        }

        public void Save() { File.WriteAllText(file, JsonMapper.ToJson(All)); }

        /// <summary>The weekly figures start again each week (weeks counted from 1970-01-01).</summary>
        public static void Roll(Account a)
        {
            int week = (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalDays / 7);
            if (a.week == week) return;
            a.week = week;
            a.weekly_win_G = a.weekly_play = a.weekly_win = 0;
        }

        public static int Rate(int win, int play) { return play == 0 ? 0 : win * 100 / play; }
    }
}
