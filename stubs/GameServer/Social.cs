// Game server stand-in (the real server is not rebuilt): friends, mail, quests, ranking, WHR, sign-in, activities, bulletins and winner banners.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Game.Gamble;
using Game.Net.NetCmd;
using Game.Option.Friend;
using Game.Option.Mail;
using Game.Play.activity;
using Game.Play.Quest;
using Game.Play.Rank;

namespace GameServer
{
    public class Mail
    {
        public uint Id;
        public string From = "0";
        // Kind (MailSample.UpdateDescribe's description type) and its buttons (UpdateBtn: 0 receive, 1 accept, 2 yes/no).
        public int Kind, Buttons;
        public ulong Money, Expiry;
        public uint Param1, Param2;
    }

    public class Quest { public int Id, RewardType = 1, Reward, Progress, Goal; public bool Got; }

    public class Activity { public int Id, Progress, Goal; public int[] Rewards; public HashSet<int> Got = new HashSet<int>(); }

    public partial class Player
    {
        public readonly List<string> Friends = new List<string>();
        public readonly List<Mail> Mails = new List<Mail>();
        public readonly HashSet<string> GiftSent = new HashSet<string>(), GiftAsked = new HashSet<string>();
        public readonly List<Quest> Quests = new List<Quest>
        {
            new Quest { Id = 1, Reward = 1000, Goal = 3 }, new Quest { Id = 2, Reward = 2000, Goal = 1 }, new Quest { Id = 3, Reward = 3000, Goal = 1 },
        };
        /// <summary>This period's ranking scores (money won; WHR points) and the unclaimed rewards of the last period by rank type.</summary>
        public ulong FriendScore, WorldScore, WhrScore;
        public readonly Dictionary<int, long> RankRewards = new Dictionary<int, long>();
        public int SignDays, SignMonth, SignDay;
        public string Teacher;
        public int Apprentices;
        public readonly List<Activity> Activities = new List<Activity>
        {
            new Activity { Id = PlayerActivityDefine.ACTIVE_7DAY_LOGIN, Goal = 7, Rewards = new[] { 1000, 2000, 3000, 4000, 5000, 6000, 10000 } },
            new Activity { Id = PlayerActivityDefine.ACTIVE_LEVEL_UP, Goal = 10, Rewards = new[] { 5000, 10000 } },
        };
    }

    public partial class GameState
    {
        /// <summary>The daily gift a friend sends (request 66), the expiry of mail, and the rewards of a closed ranking period by rank.</summary>
        public const int DAILY_GIFT = 500, MAIL_DAYS = 7;
        static readonly long[] RANK_REWARDS = { 10000, 5000, 3000, 1000 };
        // FriendPage's and MailSample's meanings: mail kinds (mail_describe destype), the friend acks (request 43).
        public const int MAIL_GIFT = 0, MAIL_RANK_REWARD = 3, MAIL_FRIEND = 15, MAIL_ASK = 23;
        public const int BTN_RECEIVE = 0, BTN_ACCEPT = 1, BTN_YES_NO = 2;
        const int FRIEND_OK = 0, FRIEND_INVITED = 10, FRIEND_ADDED = 11, FRIEND_SELF = 12, FRIEND_NOT_FOUND = 13;
        const int QUEST_BET = 1, QUEST_WIN = 2, QUEST_INVITE = 3, NOTIFY_FRIEND = 1, NOTIFY_MAIL = 2, WHR_TABLE = 1, BIG_WIN_STAKES = 30;
        // PlayerAward.GetDescribeContent's jackpot mode.
        const int JP_MODE_JACKPOT = 2;

        /// <summary>Bulletin ids (the bulletin table's) that stand; each log-in gets them, and a change goes to everyone.</summary>
        public readonly List<int> Bulletins = new List<int> { 1 };
        /// <summary>The WHR (table 1) opens and closes at these times.</summary>
        public DateTime WhrStart = DateTime.Now.AddMinutes(-30);
        /// <summary>Setting it sets the league's end on a timer (CloseWhrLeague) at that time.</summary>
        public DateTime WhrEnd
        {
            get { return _whrEnd; }
            set
            {
                _whrEnd = value;
                _whrEndTimer?.Dispose();
                _whrEndTimer = new Timer(_ => CloseWhrLeague(), null, (long)Math.Max(0, (value - DateTime.Now).TotalMilliseconds), Timeout.Infinite);
            }
        }
        DateTime _whrEnd;
        public readonly Random Random = new Random();
        uint _nextMailId = 1;
        Timer _whrEndTimer;

        void RegisterSocial()
        {
            Handlers[NetSendCmd.CMD_FRIEND_ACTION] = OnFriendAction;
            Handlers[NetSendCmd.CMD_FRIEND_SHARE_GID] = OnFriendShare;
            Handlers[NetSendCmd.CMD_MAIL_ACTION] = OnMailAction;
            Actions[NetSendSubCmd.ACT_TYPE_PLAYER_QUEST] = OnQuest;
            Actions[NetSendSubCmd.ACT_TYPE_RANKING_ACT_TYPE] = OnRank;
            Actions[NetSendSubCmd.ACT_TYPE_ACTIVITY_ACTION] = OnActivity;
            WhrEnd = DateTime.Now.AddHours(2);
        }

        Session SessionOf(Account acc) { return Sessions.FirstOrDefault(x => x.Account == acc); }
        Account Known(string gid) { Account acc = FindAccount(gid); return acc != null && acc.Player != null ? acc : null; }
        static Msg Money(Player p) { return new Msg(NetRecvdMainCmd.PRT_UPDATE_PLAYER_MONEY).I64(p.Money); }

        /// <summary>What a log-in brings before the lobby: sign-in (87), bulletins (26), WHR times (114), the recommended friend (93), the best friend (112), counts (33).</summary>
        void EnterSocial(Session s)
        {
            Player p = s.Account.Player;
            DateTime now = DateTime.Now;
            int today = now.Year * 10000 + now.Month * 100 + now.Day, month = today / 100;
            bool signed = p.SignDay != today;
            if (signed)
            {
                p.SignDays = p.SignMonth == month ? p.SignDays + 1 : 1;
                p.SignMonth = month;
                p.SignDay = today;
                long reward = SignReward(month, p.SignDays);
                p.Money += reward + (long)Math.Round(reward * VipRate(p.VipLevel, "sign"));
            }
            s.Send(new Msg(NetRecvdMainCmd.PRT_SIGN_INFO).I32(17).U16(p.VipLevel).U16((int)Math.Round(VipRate(p.VipLevel, "sign") * 100)).U16(p.SignDays)
                .U32((uint)month).U32(0).U8(signed ? 1 : 0).U8(0));
            foreach (int id in Bulletins) s.Send(Require(NetRecvdSubCmd.REQ_TYPE_BULLETIN, id, 1));
            s.Send(WhrTimes());
            // The friend page reads the recommendation as it opens, before its roster's answer.
            s.Send(RecmdMsg(s.Account));
            // The best friend's GID (prt 112): only the log-in's receiver takes it.
            if (p.Teacher != null) s.Send(new Msg(NetRecvdMainCmd.PRT_TEACHER_GID).Str(p.Teacher));
            SendCounts(s);
        }

        public void SendCounts(Session s)
        {
            Player p = s.Account.Player;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_OPTION_NEWS, NOTIFY_FRIEND, p.Mails.Count(m => m.Kind == MAIL_FRIEND)));
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_OPTION_NEWS, NOTIFY_MAIL, p.Mails.Count));
        }

        // ---- friends: cmd 46 (i16 sub, u32 account, u32 n, n × str gid), cmd 31 (i16 n, n × str gid)
        void OnFriendAction(Session s, Req r)
        {
            int sub = r.I16();
            r.U32();
            int n = (int)r.U32();
            var idx = new int[n];
            for (int i = 0; i < n; i++) idx[i] = r.Str();
            List<string> gids = idx.Select(r.Text).ToList();
            Account me = s.Account;
            if (me == null || me.Player == null) return;
            Player p = me.Player;
            switch (sub)
            {
                case friendAction.FRIEND_ACTION_GET_FRIENDROSTER:
                    var roster = new Msg(NetRecvdMainCmd.PRT_FRIEND_ROSTER).U32((uint)p.Friends.Count);
                    foreach (string f in p.Friends) roster.Str(f);
                    s.Send(roster);
                    s.Send(Require(NetRecvdSubCmd.REQ_TYPE_DAILY_GIFT_AMOUNT, DAILY_GIFT));
                    s.Send(RecmdMsg(me));
                    break;
                case friendAction.FRIEND_ACTION_ADDFRIEND:
                    Account to = Known(gids.FirstOrDefault());
                    int ack = to == null ? FRIEND_NOT_FOUND : to == me ? FRIEND_SELF : p.Friends.Contains(to.Gid) ? FRIEND_ADDED
                        : to.Player.Mails.Any(m => m.Kind == MAIL_FRIEND && m.From == me.Gid) ? FRIEND_INVITED : FRIEND_OK;
                    if (ack == FRIEND_OK)
                    {
                        SendMail(to, new Mail { From = me.Gid, Kind = MAIL_FRIEND, Buttons = BTN_YES_NO });
                        Progress(s, QUEST_INVITE);
                    }
                    s.Send(Require(NetRecvdSubCmd.REQ_TYPE_FRIEND_ACK, ack));
                    break;
                case friendAction.FRIEND_ACTION_DAILYSEND:
                case friendAction.FRIEND_ACTION_DAILYASK:
                    bool send = sub == friendAction.FRIEND_ACTION_DAILYSEND;
                    // The gift is the daily amount times the sender's VIP gift rate (VipSettingDesignTable: none below VIP 1).
                    ulong gift = (ulong)Math.Round(DAILY_GIFT * (p.VipLevel == 0 ? 1f : VipRate(p.VipLevel, "giftSend")));
                    foreach (string gid in gids)
                    {
                        Account f = Known(gid);
                        if (f == null || !p.Friends.Contains(gid) || !(send ? p.GiftSent : p.GiftAsked).Add(gid)) continue;
                        SendMail(f, send ? new Mail { From = me.Gid, Kind = MAIL_GIFT, Buttons = BTN_RECEIVE, Money = gift }
                            : new Mail { From = me.Gid, Kind = MAIL_ASK, Buttons = BTN_ACCEPT, Money = gift });
                    }
                    break;
                case friendAction.FRIEND_ACTION_CHECK_TEACHER_GID_EXIST:
                    Account t = Known(gids.FirstOrDefault());
                    if (t != null && t != me) s.Send(Share(t, p));
                    else s.Send(Require(NetRecvdSubCmd.REQ_TYPE_FRIEND_ACK, FRIEND_NOT_FOUND));
                    break;
                case friendAction.FRIEND_ACTION_ADD_TEACHER:
                    Account teacher = Known(gids.FirstOrDefault());
                    if (teacher == null || teacher == me || p.Teacher != null) break;
                    p.Teacher = teacher.Gid;
                    teacher.Player.Apprentices++;
                    s.Send(Require(NetRecvdSubCmd.REQ_TYPE_ADD_TEACHER_OK, 1));
                    Session ts = SessionOf(teacher);
                    if (ts != null) ts.Send(Require(NetRecvdSubCmd.REQ_TYPE_APPRENTICE_QUANTITY, teacher.Player.Apprentices));
                    break;
            }
        }

        void OnFriendShare(Session s, Req r)
        {
            int n = r.I16();
            var idx = new int[n];
            for (int i = 0; i < n; i++) idx[i] = r.Str();
            if (s.Account == null || s.Account.Player == null) return;
            foreach (int i in idx)
            {
                Account f = Known(r.Text(i));
                if (f != null) s.Send(Share(f, s.Account.Player));
            }
        }

        /// <summary>prt 25, with whether the asking player may still send to or ask this friend today.</summary>
        Msg Share(Account f, Player asker)
        {
            Player p = f.Player;
            return new Msg(NetRecvdMainCmd.PRT_FRIEND_SHARE).I16(0).Str(string.Empty).Str(f.Gid).Str(p.Nickname)
                .F64(p.Exp).I16(p.Level).F64(p.Money).U8(p.Photo)
                .U8(asker.GiftSent.Contains(f.Gid) ? 0 : 1).U8(asker.GiftAsked.Contains(f.Gid) ? 0 : 1).U8(p.Teacher == null ? 0 : 1);
        }

        // ---- mail: cmd 50 (i32 open, u32 mail id, i32 answer) -> prt 86 each, request 38
        public void SendMail(Account to, Mail m)
        {
            m.Id = _nextMailId++;
            m.Expiry = ServerTime(DateTime.Now.AddDays(MAIL_DAYS));
            to.Player.Mails.Add(m);
            Session s = SessionOf(to);
            if (s == null) return;
            s.Send(MailMsg(m));
            SendCounts(s);
        }

        static Msg MailMsg(Mail m)
        {
            return new Msg(NetRecvdMainCmd.PRT_SEND_MAIL).U32(m.Id).Str(m.From).U16(m.Kind).U16(m.Kind).U16(m.Buttons)
                .U64(m.Expiry).U32(m.Param1).U32(m.Param2).I64(0).U64(m.Money).Str(string.Empty);
        }

        void OnMailAction(Session s, Req r)
        {
            int open = r.I32();
            uint id = r.U32();
            int answer = r.I32();
            if (s.Account == null || s.Account.Player == null) return;
            Player p = s.Account.Player;
            if (open == 1)
            {
                foreach (Mail mail in p.Mails) s.Send(MailMsg(mail));
                return;
            }
            Mail m = p.Mails.FirstOrDefault(x => x.Id == id);
            if (m == null) return;
            p.Mails.Remove(m);
            Account from = Known(m.From);
            ulong money = 0;
            if (answer == (int)MailSendMethod.ACCPT)
            {
                if (m.Kind == MAIL_FRIEND && from != null && !p.Friends.Contains(from.Gid))
                {
                    p.Friends.Add(from.Gid);
                    from.Player.Friends.Add(s.Account.Gid);
                }
                else if (m.Kind == MAIL_ASK && from != null)
                    SendMail(from, new Mail { From = s.Account.Gid, Kind = MAIL_GIFT, Buttons = BTN_RECEIVE, Money = m.Money });
                else
                    money = m.Money;
            }
            p.Money += (long)money;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_MAIL_RESPONSE, money > 0 ? 0 : 1, (int)money));
            if (money > 0) s.Send(Money(p));
            SendCounts(s);
        }

        // ---- quests: action 56 (valueA act type, valueB quest id) -> prt 105, request 52
        void OnQuest(Session s, int act, int id)
        {
            Player p = s.Account.Player;
            if (act == PlayerQuest.ACT_TYPE_OPEN)
                s.Send(QuestMsg(p.Quests));
            else if (act == PlayerQuest.ACT_TYPE_FINISH)
            {
                Quest q = p.Quests.FirstOrDefault(x => x.Id == id);
                if (q == null || q.Got || q.Progress < q.Goal) return;
                q.Got = true;
                p.Money += q.Reward;
                s.Send(QuestMsg(new[] { q }));
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_QUEST_REWARD_RESPONSE, 0, q.Reward));
                s.Send(Money(p));
            }
        }

        /// <summary>One step on a quest; a reached quest goes to the client at once.</summary>
        public void Progress(Session s, int questId)
        {
            Quest q = s.Account.Player.Quests.FirstOrDefault(x => x.Id == questId);
            if (q == null || q.Got || q.Progress >= q.Goal) return;
            q.Progress++;
            s.Send(QuestMsg(new[] { q }));
        }

        static Msg QuestMsg(IEnumerable<Quest> quests)
        {
            var msg = new Msg(NetRecvdMainCmd.PRT_PLAYER_QUEST).I16(quests.Count());
            foreach (Quest q in quests) msg.I32(q.Id).I32(q.Got ? 0 : q.RewardType).I32(q.Reward).I32(q.Progress).I32(q.Goal);
            return msg;
        }

        // ---- ranking: action 27 (valueA act, valueB rank type) -> prt 82 + 63, 113; request 34
        void OnRank(Session s, int act, int type)
        {
            Player p = s.Account.Player;
            if (act == PlayerRank.RANK_ACT_TYPE_OPEN)
            {
                SendRank(s, PlayerRank.RANK_TYPE_FRIEND);
                SendRank(s, PlayerRank.RANK_TYPE_WORLD);
            }
            else if (act == PlayerRank.RANK_ACT_TYPE_SWITCH)
            {
                if (type == PlayerRank.RANK_TYPE_GG || type == PlayerRank.RANK_TYPE_GG_LAST)
                {
                    s.Send(RankSt(s.Account, type));
                    foreach (Account a in League()) s.Send(RankEx(a));
                }
                else SendRank(s, type);
            }
            else if (act == PlayerRank.RANK_ACT_TYPE_AWARD)
            {
                long reward;
                int ack = !p.RankRewards.TryGetValue(type, out reward) ? PlayerRank.RANK_REWARD_ACK_NONE
                    : reward == 0 ? PlayerRank.RANK_REWARD_ACK_GETTED : PlayerRank.RANK_REWARD_ACK_SUCCESS;
                if (ack == PlayerRank.RANK_REWARD_ACK_SUCCESS)
                {
                    p.Money += reward;
                    p.RankRewards[type] = 0;
                    s.Send(Money(p));
                }
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_RANK_REWARD_ACK, ack));
            }
        }

        /// <summary>The players of a ranking (the friend ranking: the player and friends) best first.</summary>
        List<Account> Ranking(Account me, int type)
        {
            IEnumerable<Account> all = type == PlayerRank.RANK_TYPE_FRIEND
                ? me.Player.Friends.Select(Known).Where(a => a != null).Concat(new[] { me })
                : Accounts.Values.Where(a => a.Player != null);
            return all.OrderByDescending(a => Score(a.Player, type)).ThenBy(a => a.Gid).ToList();
        }

        static ulong Score(Player p, int type)
        {
            return type == PlayerRank.RANK_TYPE_FRIEND ? p.FriendScore : type == PlayerRank.RANK_TYPE_GG ? p.WhrScore : p.WorldScore;
        }

        void SendRank(Session s, int type)
        {
            Account me = s.Account;
            List<Account> ranked = Ranking(me, type);
            List<Account> top = ranked.Take(8).ToList();
            long reward;
            var msg = new Msg(NetRecvdMainCmd.PRT_SEND_FRIENDLIST_RANK).I16(type).U32((uint)(ranked.IndexOf(me) + 1)).U64(Score(me.Player, type))
                .U8(me.Player.RankRewards.TryGetValue(type + 1, out reward) && reward > 0 ? 1 : 0).I16(top.Count).U32((uint)ranked.Count(a => a != me));
            foreach (Account a in top) msg.Str(a.Gid).U32((uint)(ranked.IndexOf(a) + 1)).U64(Score(a.Player, type));
            s.Send(msg);
            foreach (Account a in top) s.Send(RankEx(a));
        }

        /// <summary>prt 63: a ranked player's name, level, money and photo.</summary>
        static Msg RankEx(Account a)
        {
            return new Msg(NetRecvdMainCmd.PRT_RANK_INFO).Str(a.Gid).Str(a.Player.Nickname).I16(a.Player.Level).I64(a.Player.Money).U8(a.Player.Photo).Str(string.Empty);
        }

        /// <summary>Money won adds to the friend and world scores; each friend this lifts the player past hears of it (prt 66),
        /// and the player gets the new rank with the friends passed (prt 111).</summary>
        public void AddWinScore(Account a, ulong won)
        {
            lock (this)
            {
                List<Account> before = Ranking(a, PlayerRank.RANK_TYPE_FRIEND);
                a.Player.FriendScore += won;
                a.Player.WorldScore += won;
                List<Account> after = Ranking(a, PlayerRank.RANK_TYPE_FRIEND);
                List<Account> passed = before.Where(f => f != a && before.IndexOf(f) < before.IndexOf(a) && after.IndexOf(f) > after.IndexOf(a)).ToList();
                foreach (Account f in passed)
                {
                    Session fs = SessionOf(f);
                    if (fs != null) fs.Send(new Msg(NetRecvdMainCmd.PRT_RANK_OVERTAKE).Str(a.Gid).U32((uint)(after.IndexOf(a) + 1)));
                }
                Session s = SessionOf(a);
                if (s == null || passed.Count == 0) return;
                var msg = new Msg(NetRecvdMainCmd.PRT_MYRANK_OVERTAKE).U32((uint)(after.IndexOf(a) + 1)).I16(passed.Count);
                foreach (Account f in passed) msg.Str(f.Gid);
                s.Send(msg);
            }
        }

        /// <summary>A round settled at a table: a winning single counts for its quest; a win adds to the rankings and, at the WHR table, to the league
        /// (prt 113 with the new rank); a big win (over BIG_WIN_STAKES stakes, as the settle panel counts one) goes to everyone (prt 106).</summary>
        public void Settled(Session s, Table table, Round round)
        {
            if (round.Bets.Contains(round.Order[0])) Progress(s, QUEST_WIN);
            if (round.Won <= 0) return;
            AddWinScore(s.Account, (ulong)round.Won);
            if (table.Type == WHR_TABLE)
            {
                s.Account.Player.WhrScore += (ulong)round.Won;
                s.Send(RankSt(s.Account, PlayerRank.RANK_TYPE_GG));
            }
            if (round.Won > (long)round.Stake * BIG_WIN_STAKES)
                AnnounceWin(s.Account, (ulong)round.Won, (int)(round.Won / round.Stake), 0, (uint)round.Stake);
        }

        /// <summary>Back at the table after the race (the next round's start) or leaving it: the raced round's bets earn exp,
        /// whose level-up popup the client keeps at the table (the racing scene would drop it).</summary>
        void RacedExp(Session s, Seat seat)
        {
            if (seat.Round?.State >= 2) EarnExp(s.Account.Player, seat.Round.Bets.Count);
        }

        /// <summary>Bets settled earn exp (the client shows it at a table and in offline bets, prt 117): one a bet, times the
        /// VIP exp rate (vip_setting; none below VIP 1).</summary>
        public void EarnExp(Player p, int bets)
        {
            if (bets > 0) AddExp(Accounts.Values.First(a => a.Player == p), (ulong)Math.Round(bets * (p.VipLevel == 0 ? 1f : VipRate(p.VipLevel, "exp"))));
        }

        /// <summary>Ends a ranking period: each ranking's players get the reward of their rank to claim (type + 1, the last period) and the scores start again.</summary>
        public void CloseRankPeriod()
        {
            lock (this)
            {
                foreach (Account a in Accounts.Values.Where(x => x.Player != null))
                    foreach (int type in new[] { PlayerRank.RANK_TYPE_FRIEND, PlayerRank.RANK_TYPE_WORLD })
                    {
                        int rank = Ranking(a, type).IndexOf(a);
                        if (Score(a.Player, type) > 0) a.Player.RankRewards[type + 1] = RankReward(rank);
                    }
                foreach (Account a in Accounts.Values.Where(x => x.Player != null))
                    a.Player.FriendScore = a.Player.WorldScore = 0;
            }
        }

        /// <summary>The reward of a closed ranking's rank (0 the first).</summary>
        static long RankReward(int rank) { return RANK_REWARDS[Math.Min(rank, RANK_REWARDS.Length - 1)]; }

        /// <summary>The WHR league's ranked players (a score this period), best first.</summary>
        List<Account> League() { return Ranking(null, PlayerRank.RANK_TYPE_GG).Where(a => a.Player.WhrScore > 0).ToList(); }

        /// <summary>The WHR league's end (at WhrEnd): each ranked player gets its rank's reward (as prt 113 shows it) as a ranking-reward mail
        /// to claim, and the league's scores start again.</summary>
        void CloseWhrLeague()
        {
            lock (this)
            {
                List<Account> ranked = League();
                for (int i = 0; i < ranked.Count; i++)
                    SendMail(ranked[i], new Mail { Kind = MAIL_RANK_REWARD, Buttons = BTN_RECEIVE, Money = (ulong)RankReward(i) });
                foreach (Account a in ranked) a.Player.WhrScore = 0;
            }
        }

        /// <summary>prt 113: the WHR league of this period, best first, with each rank's reward.</summary>
        Msg RankSt(Account me, int type)
        {
            List<Account> ranked = League();
            var msg = new Msg(NetRecvdMainCmd.PRT_RANKST_DATA).I16(type).I32(WhrStart.DayOfYear).U32((uint)(ranked.IndexOf(me) + 1)).U64(me.Player.WhrScore)
                .U64(ulong.Parse(WhrStart.ToString("yyyyMMddHHmm"))).U64(ulong.Parse(WhrEnd.ToString("yyyyMMddHHmm"))).Str("WHR").I16(ranked.Count);
            for (int i = 0; i < ranked.Count; i++)
                msg.Str(ranked[i].Gid).U32((uint)(i + 1)).U64(ranked[i].Player.WhrScore).I32((int)RankReward(i));
            return msg;
        }

        /// <summary>prt 93: a player to recommend who is not yet a friend (none left: the GID "0" the client reads as none), and whether invited.</summary>
        Msg RecmdMsg(Account me)
        {
            Account recmd = Accounts.Values.FirstOrDefault(a => a.Player != null && a != me && !me.Player.Friends.Contains(a.Gid));
            string gid = recmd?.Gid ?? "0";
            return new Msg(NetRecvdMainCmd.PRT_RECMD_FRIEND).I32(4 + 2 + gid.Length + 1).Text(gid)
                .U8(recmd != null && recmd.Player.Mails.Any(m => m.Kind == MAIL_FRIEND && m.From == me.Gid) ? 1 : 0);
        }

        Msg WhrTimes()
        {
            return new Msg(NetRecvdMainCmd.PRT_WHR_OPEN_TIME).U8(WHR_TABLE).I32((int)(WhrStart - DateTime.Now).TotalSeconds).I32((int)(WhrEnd - DateTime.Now).TotalSeconds);
        }

        // ---- activities: action 69 (valueA activity or reward id, valueB act type) -> prt 107 each, 108 each reward
        void OnActivity(Session s, int id, int act)
        {
            Player p = s.Account.Player;
            p.Activities[0].Progress = Math.Min(p.SignDays, p.Activities[0].Goal);
            p.Activities[1].Progress = p.Level;
            if (act == PlayerActivityDefine.ACTIVITY_ACTTYPE_OPEN)
            {
                DateTime now = DateTime.Now;
                for (int i = 0; i < p.Activities.Count; i++)
                    s.Send(new Msg(NetRecvdMainCmd.PRT_PLAYER_ACTIVITY).I16(i + 1).I16(p.Activities.Count).I32(p.Activities[i].Id)
                        .U32(YyMmDd(now.AddDays(-1))).U32(YyMmDd(now.AddDays(30))).U8(CanGet(p.Activities[i]) ? 1 : 0));
            }
            else if (act == PlayerActivityDefine.ACTIVITY_ACTTYPE_SWITCH)
            {
                Activity a = p.Activities.FirstOrDefault(x => x.Id == id);
                if (a != null)
                    for (int i = 0; i < a.Rewards.Length; i++) s.Send(RewardMsg(a, i));
            }
            else if (act == PlayerActivityDefine.ACTIVITY_ACTTYPE_TRY_GET_SINGLE)
            {
                // A reward id is the activity id × 100 + the reward's order.
                Activity a = p.Activities.FirstOrDefault(x => x.Id == id / 100);
                int order = id % 100;
                if (a == null || order >= a.Rewards.Length || a.Progress <= order || !a.Got.Add(order)) return;
                p.Money += a.Rewards[order];
                s.Send(RewardMsg(a, order));
                s.Send(Money(p));
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_ACTIVITY_NOTIFY, p.Activities.Count(CanGet)));
            }
        }

        static bool CanGet(Activity a) { return Enumerable.Range(0, Math.Min(a.Progress, a.Rewards.Length)).Any(i => !a.Got.Contains(i)); }

        static Msg RewardMsg(Activity a, int i)
        {
            const int REWARD_MONEY = 1;
            return new Msg(NetRecvdMainCmd.PRT_PLAYER_ACTIVITY_EX).I16(i + 1).I16(a.Rewards.Length).I32(a.Id * 100 + i).I16(i + 1)
                .I16(REWARD_MONEY).I32(a.Rewards[i]).I16(0).I32(0).I16(0).I32(0)
                .U32((uint)Math.Min(a.Progress, i + 1)).U32((uint)(i + 1)).U8(a.Got.Contains(i) ? 1 : 0);
        }

        // ---- bulletins (request 26) and winner banners (106 a real win, 118 a name from name_auto)
        public void SetBulletin(int id, bool on)
        {
            lock (this)
            {
                if (on) { if (!Bulletins.Contains(id)) Bulletins.Add(id); }
                else Bulletins.Remove(id);
                foreach (Session s in Sessions.Where(x => x.Account != null)) s.Send(Require(NetRecvdSubCmd.REQ_TYPE_BULLETIN, id, on ? 1 : 0));
            }
        }

        /// <summary>A big win, told to every player: money won, odds rate, JP mode, stake, the winner's name.</summary>
        public void AnnounceWin(Account winner, ulong money, int rate, int jpMode, uint stake)
        {
            lock (this)
                foreach (Session s in Sessions.Where(x => x.Account != null && x.Account.Player != null))
                    s.Send(new Msg(NetRecvdMainCmd.PRT_PLAYER_AWARD_SHOW_MSG).U64(money).I16(rate).U8(jpMode).U32(stake).Str(winner.Player.Nickname));
        }

        /// <summary>A made-up jackpot winner: stake, JP mode, money, and the name rule (name_auto's type 2 or 3) with three indexes the client builds the name from.</summary>
        public void AnnounceDummyWin()
        {
            lock (this)
            {
                int rule = Random.Next(2, 4), rate = Random.Next(5, 50);
                int names = Table("name_auto").Count(e => e.GetProperty("type").GetInt32() == rule);
                // A jackpot win at a table's stake, which the client's text shows from 5000 up.
                int[] stakes = Tables.Values.Select(t => t.MinStake).Where(x => x >= GambleDefine.STAKE_VALUE_5000).Distinct().ToArray();
                uint stake = (uint)stakes[Random.Next(stakes.Length)];
                int[] name = { Random.Next(names), Random.Next(names), Random.Next(names) };
                foreach (Session s in Sessions.Where(x => x.Account != null && x.Account.Player != null))
                    s.Send(new Msg(NetRecvdMainCmd.PRT_DUMMY_AWARD_MSG).U32(stake).U8(JP_MODE_JACKPOT).U64((ulong)(stake * rate)).U8(rule)
                        .I16(name[0]).I16(name[1]).I16(name[2]));
            }
        }

        // ---- the design tables the server shares with the client (sign rewards, VIP rates)
        static JsonElement[] Table(string name)
        {
            string root = UnityEngine.EngineHost.ResourcesRoot ?? Path.Combine("Assets", "Resources");
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(root, "design", "xml_pack", name + ".asset"))))
                return doc.RootElement.GetProperty("fields").GetProperty("_designList").EnumerateArray().Select(e => e.Clone()).ToArray();
        }

        static long SignReward(int month, int days)
        {
            foreach (JsonElement row in Table("sign"))
                if (row.GetProperty("year").GetString().Split(',').Contains((month / 100).ToString())
                    && row.GetProperty("month").GetString().Split(',').Contains((month % 100).ToString())
                    && row.GetProperty("days").GetString().Split(',').Contains(days.ToString()))
                    return row.GetProperty("rewardnum").GetInt64();
            return 0;
        }

        static float VipRate(int level, string column)
        {
            JsonElement row = Table("vip_setting").FirstOrDefault(e => e.GetProperty("id").GetInt32() == level);
            return row.ValueKind == JsonValueKind.Object ? row.GetProperty(column).GetInt32() / 100f : 0f;
        }

        static uint YyMmDd(DateTime d) { return (uint)(d.Year % 100 * 10000 + d.Month * 100 + d.Day); }
        static ulong ServerTime(DateTime d) { return (ulong)new DateTimeOffset(d).ToUnixTimeSeconds(); }
    }
}
