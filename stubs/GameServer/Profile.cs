// Game server stand-in (the real server is not rebuilt): the player's own jobs — named and Facebook accounts and the
// Facebook bind, player info and avatar, nickname, settings, level and exp, the timed reward, the rating request and free coins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Game.Core.Util;
using Game.Core.Web;
using Game.Login;
using Game.Net.NetCmd;
using Game.Play;
using Game.Table.Define;
using Game.Web;
using LitJson;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>The Facebook user this account is bound to (the Facebook log-in's uid), or null.</summary>
        public string FacebookUid;
        /// <summary>The token cmd 29 handed out; the web bind must bring it back.</summary>
        public ulong BindToken;
        /// <summary>The free-coin gifts (cmd 55) this account took.</summary>
        public readonly HashSet<uint> Gifts = new HashSet<uint>();
    }

    public partial class Player
    {
        /// <summary>Volumes in percent (cmd 53, prt 96).</summary>
        public int Music = 100, Sound = 100;
        public long MaxMoney;
        public ulong MaxWinJp;
        /// <summary>When the running timed reward falls due, its money, and how many were taken today.</summary>
        public DateTime RewardDue;
        public int RewardMoney, RewardsTaken, RewardDay;
        /// <summary>Whether the player was asked to rate the game (request 40) and went (action 60).</summary>
        public bool AppraiseAsked, Appraised;
    }

    public partial class GameState
    {
        /// <summary>Seconds until a timed reward falls due, its money per level, and how many a day.</summary>
        public int TimeRewardSeconds = 600, TimeRewardMoney = 500, TimeRewardsPerDay = 5;
        /// <summary>The level from which a player at a table is asked once to rate the game, and what going pays (by mail).</summary>
        public int AppraiseLevel = 2, AppraiseReward = 3000;
        /// <summary>Free-coin gifts by the id a link's p1 names, and their money.</summary>
        public readonly Dictionary<uint, long> FreeCoins = new Dictionary<uint, long>();
        // DefLoginType's web type of a Facebook log-in.
        public const int WEBTYPE_FACEBOOK = 0;
        // PanelAppraise's types: 1 the Facebook page, 2 Google Play.
        const int APPRAISE_FACEBOOK = 1, APPRAISE_GOOGLE = 2;
        // PlayerReward.OnGetTimeRewardPackage's sub types.
        const int REWARD_GIVEN = ServerPacketTypeDefine.S_A_PLAYER_TIME_REWARD, REWARD_NOT_DUE = ServerPacketTypeDefine.PLAYER_TIME_REARD_CAN_NOT_GET;
        // NetReceiverGamble's player-info sub type; the lobby reads the same layout after it.
        const int SUB_PLAYER_INFO = 11, SUB_LEVEL_UP = 12;
        // PanelPlayerInfo's photos: 1 the Facebook picture, 2..7 the heads.
        const int PHOTO_FACEBOOK = 1, PHOTO_LAST = 7;

        void RegisterProfile()
        {
            Handlers[NetSendCmd.CMD_MODIFY_NICKNAME] = OnNickname;
            Handlers[NetSendCmd.CMD_GET_BIND_TOKEN] = OnBindToken;
            Handlers[NetSendCmd.CMD_PLAYER_SETTING] = OnSetting;
            Handlers[NetSendCmd.CMD_FREECOIN] = OnFreeCoin;
            Actions[NetSendSubCmd.ACT_TYPE_PLAYER_INFO_ASKSHOWPANEL] = (s, a, b) => s.Send(PlayerInfo(s.Account.Player));
            Actions[NetSendSubCmd.ACT_TYPE_PLAYER_INFO_CHANGEPHOTO] = OnPhoto;
            Actions[NetSendSubCmd.ACT_TYPE_PLAYER_GET_TIMEREWARD_TIME] = OnRewardTime;
            Actions[NetSendSubCmd.ACT_TYPE_PLAYER_GET_TIMEREWARD_MONEY] = OnRewardMoney;
            Actions[NetSendSubCmd.ACT_TYPE_APPRAISE_HAS_BEEN_GOTO_WEB] = OnAppraised;
        }

        /// <summary>At log-in: the player's saved volumes (prt 96: u16 music, u16 sound, u16 channel count).</summary>
        void EnterProfile(Session s)
        {
            Player p = s.Account.Player;
            s.Send(new Msg(NetRecvdMainCmd.PRT_PLAYER_SETTING).U16(p.Music).U16(p.Sound).U16(0));
        }

        /// <summary>prt 92: u8 sub, i16 level, u64 exp, i64 most money, u64 biggest jackpot won, u32 friend rank, u32 world rank, u8 photo.
        /// The ranks are by money, among the player's friends and among all players.</summary>
        Msg PlayerInfo(Player p)
        {
            p.MaxMoney = Math.Max(p.MaxMoney, p.Money);
            Player[] all = Accounts.Values.Select(a => a.Player).Where(o => o != null).ToArray();
            int world = all.Count(o => o.Money > p.Money) + 1;
            int friends = Accounts.Values.Count(a => p.Friends.Contains(a.Gid) && a.Player != null && a.Player.Money > p.Money) + 1;
            return new Msg(NetRecvdMainCmd.PRT_PLAYER_INFO_PANEL).U8(SUB_PLAYER_INFO).I16(p.Level).U64(p.Exp).I64(p.MaxMoney)
                .U64(p.MaxWinJp).U32((uint)friends).U32((uint)world).U8(p.Photo);
        }

        /// <summary>action 45: a head (2..7), or the Facebook picture for a bound account -> request 28 with the photo kept.</summary>
        void OnPhoto(Session s, int photo, int b)
        {
            Player p = s.Account.Player;
            if (photo > PHOTO_FACEBOOK && photo <= PHOTO_LAST || photo == PHOTO_FACEBOOK && s.Account.FacebookUid != null)
                p.Photo = photo;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PHOTO_NUMBER, p.Photo));
        }

        /// <summary>cmd 23: str nickname -> request 41, 1 taken as the new name, 0 refused (empty, or another player's).</summary>
        void OnNickname(Session s, Req r)
        {
            string name = r.Text(r.Str()).Trim();
            if (s.Account == null || s.Account.Player == null) return;
            bool taken = Accounts.Values.Any(a => a != s.Account && a.Player != null && string.Equals(a.Player.Nickname, name, StringComparison.OrdinalIgnoreCase));
            bool ok = name.Length > 0 && !taken;
            if (ok) s.Account.Player.Nickname = name;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_NICKNAME_IS_CAN_USE, ok ? 1 : 0));
        }

        /// <summary>cmd 53: u16 music %, u16 sound %, u16 channel count: kept for the next log-in.</summary>
        void OnSetting(Session s, Req r)
        {
            if (s.Account == null || s.Account.Player == null) return;
            s.Account.Player.Music = Math.Min(r.I16(), 100);
            s.Account.Player.Sound = Math.Min(r.I16(), 100);
        }

        /// <summary>cmd 29: u8 request -> prt 39: u8 error (0 ok, 1 already bound), u64 the token the web bind must bring.</summary>
        void OnBindToken(Session s, Req r)
        {
            Account acc = s.Account;
            if (acc == null) return;
            acc.BindToken = acc.FacebookUid != null ? 0 : BitConverter.ToUInt64(System.Security.Cryptography.RandomNumberGenerator.GetBytes(8), 0);
            s.Send(new Msg(NetRecvdMainCmd.PRT_GET_BIND_TOKEN).U8(acc.BindToken == 0 ? 1 : 0).U64(acc.BindToken));
        }

        /// <summary>cmd 55: u32 gift id -> the gift's money, once an account, and prt 91.</summary>
        void OnFreeCoin(Session s, Req r)
        {
            uint id = r.U32();
            long money;
            if (s.Account == null || s.Account.Player == null || !FreeCoins.TryGetValue(id, out money) || !s.Account.Gifts.Add(id))
            {
                Server.Log("tcp {0}: free coin {1} refused", s.NetId, id);
                return;
            }
            s.Account.Player.Money += money;
            Server.Log("tcp {0}: free coin {1} paid {2}", s.NetId, id, money);
            s.Send(Money(s.Account.Player));
        }

        /// <summary>action 46 -> request 24: seconds until the timed reward falls due, and its money; request 57 once today's are taken.
        /// At a table (not HHR's, whose receiver has no rating offer), a player of AppraiseLevel is asked once to rate the game (request 40).</summary>
        void OnRewardTime(Session s, int a, int b)
        {
            Player p = s.Account.Player;
            if (p.RewardDay != DateTime.Today.DayOfYear)
            {
                p.RewardDay = DateTime.Today.DayOfYear;
                p.RewardsTaken = 0;
                p.RewardDue = DateTime.MinValue;
            }
            if (p.RewardsTaken >= TimeRewardsPerDay)
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_TIME_REWARD_CLOSE, 0));
            else
            {
                if (p.RewardDue == DateTime.MinValue) NextReward(p);
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_TIMEREWARD, Math.Max(0, (int)Math.Ceiling((p.RewardDue - DateTime.Now).TotalSeconds)), p.RewardMoney));
            }
            Seat seat;
            if (Seats.TryGetValue(s, out seat) && seat.Table.Type != TableTypeDefine.MERRY && p.Level >= AppraiseLevel && !p.AppraiseAsked)
            {
                p.AppraiseAsked = true;
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_SHOW_APPRAISE_PANEL, s.WebType == WEBTYPE_FACEBOOK ? APPRAISE_FACEBOOK : APPRAISE_GOOGLE));
            }
        }

        void NextReward(Player p)
        {
            p.RewardDue = DateTime.Now.AddSeconds(TimeRewardSeconds);
            p.RewardMoney = TimeRewardMoney * p.Level;
        }

        /// <summary>action 47: a due reward is paid (prt 84 sub 4, prt 91, then the next one's request 24); one not yet due is refused (sub 5).</summary>
        void OnRewardMoney(Session s, int a, int b)
        {
            Player p = s.Account.Player;
            if (p.RewardDue == DateTime.MinValue || DateTime.Now < p.RewardDue || p.RewardsTaken >= TimeRewardsPerDay)
            {
                s.Send(new Msg(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_EX).U8(REWARD_NOT_DUE));
                return;
            }
            p.Money += p.RewardMoney;
            p.RewardsTaken++;
            p.RewardDue = DateTime.MinValue;
            s.Send(new Msg(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_EX).U8(REWARD_GIVEN));
            s.Send(Money(p));
            OnRewardTime(s, 0, 0);
        }

        /// <summary>action 60: the player went to rate the game; the first time pays AppraiseReward by mail.</summary>
        void OnAppraised(Session s, int type, int b)
        {
            Player p = s.Account.Player;
            if (!p.AppraiseAsked || p.Appraised) return;
            p.Appraised = true;
            SendMail(s.Account, new Mail { Kind = MAIL_GIFT, Buttons = BTN_RECEIVE, Money = (ulong)AppraiseReward });
        }

        /// <summary>Exp earned: each level's needExp (level_setting) passed is a level up, paying that level's rewardMoney and topping the
        /// normal HHR free bets up to the new level's giftFreeBet.
        /// The player hears it at a table as prt 84 sub 12 (level, exp), elsewhere as prt 117 (level, exp, levelled up).</summary>
        public void AddExp(Account acc, ulong exp)
        {
            lock (this)
            {
                Player p = acc.Player;
                Dictionary<int, JsonElement> levels = Table("level_setting").ToDictionary(e => e.GetProperty("lv").GetInt32());
                int before = p.Level;
                p.Exp += exp;
                for (JsonElement row; levels.TryGetValue(p.Level + 1, out _) && levels.TryGetValue(p.Level, out row) && p.Exp >= (ulong)row.GetProperty("needExp").GetInt32(); )
                {
                    p.Exp -= (ulong)row.GetProperty("needExp").GetInt32();
                    p.Money += row.GetProperty("rewardMoney").GetInt32();
                    p.Level++;
                    // The new level's free bets of Happy Horse Racing's normal mode, as its level-up popup tells them.
                    p.HhrFreeBets[0] = Math.Max(p.HhrFreeBets[0], levels[p.Level].GetProperty("giftFreeBet").GetInt32());
                }
                Session s = SessionOf(acc);
                if (s == null) return;
                if (Seats.ContainsKey(s))
                {
                    if (p.Level > before) s.Send(new Msg(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_EX).U8(SUB_LEVEL_UP).I16(p.Level).U64(p.Exp));
                }
                else
                    s.Send(new Msg(NetRecvdMainCmd.PRT_OB_LV_EXP_CHANGE).I16(p.Level).U64(p.Exp).U8(p.Level > before ? 1 : 0));
                s.Send(Money(p));
            }
        }

        /// <summary>Raises the player to the level (an operator's line) by the exp that level_setting asks for it, as if earned.</summary>
        public void SetLevel(Account acc, int level)
        {
            lock (this)
            {
                Player p = acc.Player;
                ulong need = (ulong)Table("level_setting").Where(e => e.GetProperty("lv").GetInt32() >= p.Level && e.GetProperty("lv").GetInt32() < level)
                    .Sum(e => (long)e.GetProperty("needExp").GetInt32());
                if (need > p.Exp) AddExp(acc, need - p.Exp);
            }
        }
    }

    public partial class Web
    {
        // The Facebook bind's error_id (WebManager.ShowFBBindErrorMsg): 1 fail, 3 no such account, 5 token fail, 6 Facebook user used, 8 account bound.
        const int BIND_FAIL = 1, BIND_NO_ACCOUNT = 3, BIND_TOKEN_FAIL = 5, BIND_USED = 6, BIND_BOUND = 8;
        // A named account is as long as a trial account's GID (PanelAccountNaming's check).
        const int NAMED_LENGTH = 11;

        void RegisterProfile()
        {
            Handlers[LoginDefineSend.LOGIN_TYPE_FB] = FacebookLogin;
            Handlers[LoginDefineSend.LOGIN_TYPE_FB_BIND] = FacebookBind;
        }

        /// <summary>The Facebook user behind an access token of the sign-in stand-in: the token names its local user.</summary>
        static string FacebookUser(string token) { return string.IsNullOrEmpty(token) ? null : "fb-" + token; }

        /// <summary>The GID log-in of a name nobody has: registers it with the password it brings (md5 of both must match).</summary>
        Account RegisterNamed(JsonData req)
        {
            string name = Get(req, "0"), pwd = Get(req, "4");
            if (name.Length != NAMED_LENGTH || pwd.Length == 0 || MD5Hash.Compute(name + pwd) != Get(req, "5"))
                return null;
            Account acc = _game.AddAccount(name, pwd);
            acc.Locale = Get(req, "1");
            return acc;
        }

        /// <summary>k=6 {"0" token, "1", "2" device, "3" version} -> 7: the account bound to that Facebook user (a new one the first time),
        /// the game server and a fresh authcode; the TCP log-in brings the uid and authcode with web type 0.</summary>
        JsonData FacebookLogin(string p)
        {
            JsonData req = JsonMapper.ToObject(p);
            JsonData refused = Refusal(LoginDefineRecvd.LOGIN_TYPE_FB, Get(req, "3"));
            if (refused != null) return refused;
            string uid = FacebookUser(Get(req, "0"));
            if (uid == null)
                return Reply(LoginDefineRecvd.LOGIN_TYPE_FB, WebAckDefine.ACK_ACC_ERR);
            Account acc = _game.FindAccount(uid);
            if (acc == null)
            {
                acc = _game.AddAccount("G" + Random(5), Random(4));
                acc.FacebookUid = uid;
            }
            acc.Authcode = Random(16);
            JsonData reply = Reply(LoginDefineRecvd.LOGIN_TYPE_FB, WebAckDefine.ACK_OK);
            reply["webtype"] = GameState.WEBTYPE_FACEBOOK;
            reply["uid"] = uid;
            reply[ServerWebInfo.INFO_AUTHCODE] = acc.Authcode;
            reply["data"] = "127.0.0.1";
            reply["data2"] = _server.TcpPort;
            reply["gcm"] = string.Empty;
            reply["username"] = uid;
            reply["languagelocale"] = acc.Locale;
            reply["patch_url"] = Url + PATCH_PATH;
            return reply;
        }

        /// <summary>k=100 {"0" account no, "1" account no, "2" bind token (cmd 29), "3" Facebook token} -> 101: ack ok and the uid, or error_id.</summary>
        JsonData FacebookBind(string p)
        {
            JsonData req = JsonMapper.ToObject(p);
            Account acc = _game.Accounts.Values.FirstOrDefault(a => a.AccountNo.ToString() == Get(req, "1"));
            string uid = FacebookUser(Get(req, "3"));
            int error = acc == null ? BIND_NO_ACCOUNT : acc.FacebookUid != null ? BIND_BOUND
                : acc.BindToken == 0 || acc.BindToken.ToString() != Get(req, "2") ? BIND_TOKEN_FAIL
                : uid == null ? BIND_FAIL : _game.FindAccount(uid) != null ? BIND_USED : 0;
            JsonData reply = Reply(LoginDefineRecvd.LOGIN_TYPE_FB_BIND, error == 0 ? WebAckDefine.ACK_OK : WebAckDefine.ACK_BIND_ERR);
            if (error != 0)
            {
                reply["error_id"] = error;
                return reply;
            }
            acc.FacebookUid = uid;
            acc.BindToken = 0;
            reply["uid"] = uid;
            return reply;
        }
    }
}
