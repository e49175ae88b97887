// Game server stand-in (the real server is not rebuilt): the shop — pay items (prt 35), Google billing trades
// (cmd 41/42 -> prt 71/72), the month card, the limited pack, the lucky-horse wheel — and the web platform's token API and page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Game.Net.NetCmd;
using Game.Play.Payment;
using LitJson;

namespace GameServer
{
    /// <summary>An item the shop sells, in prt 35's fields. Lucky: the limited pack (flag 1), Frequency buys each, for EndSeconds from the server's start.</summary>
    public class PayItem
    {
        public int Id, Price, Type = PlayerPayment.PAYITEM_TYPE_MONEY, Num, Bonus = 100, Arg1, Frequency;
        public string ProductId, Name = string.Empty, Describe = string.Empty, DescribeEn = string.Empty;
        public bool Lucky;
        public uint EndSeconds;
        /// <summary>The coins a buy credits: num with the pack bonus (per cent).</summary>
        public long Coins { get { return (long)Num * Bonus / 100; } }
    }

    public class Trade { public string No, OrderId; public Account Account; public PayItem Item; public bool Settled; }

    public partial class Player
    {
        /// <summary>Bumped whenever what the shop shows this player changes (prt 35's version: the client then drops its old list).</summary>
        public uint ShopVersion = 1;
        public int MonthDaysLeft;
        public DateTime MonthClaimed;
        public readonly Dictionary<int, int> Bought = new Dictionary<int, int>();
        /// <summary>The lucky-horse wheel: state, button and rate as PlayerPaymentDefine names them, its end, and the coins paid since the spin.</summary>
        public int WheelState, WheelButton, WheelRate;
        public long WheelPaid;
        public DateTime WheelEnd;
    }

    public partial class GameState
    {
        public const int MONTH_CARD_DAYS = 30;
        // PlayerPayment's flags of prt 35 and MDP acks (0 ok).
        const int ITEM_GENERAL = 0, ITEM_LUCKY = 1, MDP_OK = 0, MDP_FAIL = 1;
        // The web platform (conf/platform_config): its game id and the secret it shares with the game.
        public const int PLATFORM_GAME_ID = 1;
        public const string PLATFORM_SECRET = "local-platform-secret";
        /// <summary>The sum paid (US cents) each VIP level of vip_setting needs, from level 1 up (the table has no column for it).</summary>
        static readonly int[] VIP_PAY = { 100, 1000, 5000, 10000, 30000, 50000, 100000, 300000, 500000, 1000000 };

        public readonly List<PayItem> Shop = new List<PayItem>
        {
            new PayItem { Id = 1, ProductId = "month_card", Price = 5, Type = PlayerPayment.PAYITEM_TYPE_MONTH, Num = 30000,
                Describe = "月卡：30 天每天領取 30,000 金幣", DescribeEn = "Month card: 30,000 coins a day for 30 days" },
            new PayItem { Id = 2, ProductId = "coins_100k", Price = 1, Num = 100000 },
            new PayItem { Id = 3, ProductId = "coins_550k", Price = 5, Num = 500000, Bonus = 110, Describe = "多送 {0}%", DescribeEn = "{0}% more" },
            new PayItem { Id = 4, ProductId = "coins_3m", Price = 20, Num = 2500000, Bonus = 120, Describe = "多送 {0}%", DescribeEn = "{0}% more" },
            new PayItem { Id = 20, ProductId = "lucky_pack", Price = 3, Num = 1000000, Bonus = 150, Arg1 = 1, Frequency = 3, Lucky = true, EndSeconds = 3600, Name = "ad2" },
        };
        public readonly Dictionary<string, Trade> Trades = new Dictionary<string, Trade>();
        /// <summary>Platform tokens (token API) by the account number they were given to.</summary>
        public readonly Dictionary<string, uint> PlatformTokens = new Dictionary<string, uint>();
        readonly DateTime _shopOpened = DateTime.UtcNow;
        readonly Random _wheelRandom = new Random();
        readonly Dictionary<Session, uint> _shopSent = new Dictionary<Session, uint>();

        void RegisterPayment()
        {
            Actions[NetSendSubCmd.ACT_TYPE_PAYMENT] = OnPaymentPanel;
            Actions[NetSendSubCmd.ACT_TYPE_MONTHCAKE_ACTION] = OnMonthClaim;
            Actions[NetSendSubCmd.ACT_TYPE_PLH_SHOW_PANEL] = (s, a, b) => OnWheel(s, true);
            Actions[NetSendSubCmd.ACT_TYPE_PLH_LOAD_PANEL] = (s, a, b) => OnWheel(s, false);
            Actions[NetSendSubCmd.ACT_TYPE_PLH_ASK_REWARD_RATE] = OnWheelSpin;
            Actions[NetSendSubCmd.ACT_TYPE_PLH_TRY_TO_GET_REWARD] = OnWheelReward;
            Handlers[NetSendCmd.CMD_MDP_CREATE] = OnTradeCreate;
            Handlers[NetSendCmd.CMD_MDP_FINISH] = OnTradeFinish;
        }

        /// <summary>Offers the account the lucky-horse wheel for the given seconds (an operator's promotion): request 44 and 45 to it if online.</summary>
        public void OfferLuckyWheel(Account acc, int seconds)
        {
            lock (this)
            {
                Player p = acc.Player;
                p.WheelState = PlayerPaymentDefine.PLH_STATE_WAIT;
                p.WheelButton = PlayerPaymentDefine.PLH_BUTTON_TYPE_START_TURN;
                p.WheelRate = 0;
                p.WheelPaid = 0;
                p.WheelEnd = DateTime.UtcNow.AddSeconds(seconds);
                foreach (Session s in Sessions.Where(x => x.Account == acc))
                {
                    s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLH_STATE, p.WheelState));
                    s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLH_LAST_TIME, seconds));
                }
            }
        }

        /// <summary>action 31, A 1 open: the month card's days (request 53) and the shop's items (prt 35) unless this connection has them.</summary>
        void OnPaymentPanel(Session s, int open, int b)
        {
            Player p = s.Account.Player;
            if (open != 1) return;
            if (p.MonthDaysLeft > 0)
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_MONTHCAKE_INFO, p.MonthDaysLeft, p.MonthClaimed == DateTime.UtcNow.Date ? 0 : 1));
            uint sent;
            bool listed = _shopSent.TryGetValue(s, out sent);
            if (listed && sent == p.ShopVersion) return;
            // A connection's first list is a new version: the client drops what an earlier connection's list left it.
            if (!listed) p.ShopVersion++;
            _shopSent[s] = p.ShopVersion;
            double elapsed = ShopElapsed();
            Func<string, int> len = x => Encoding.UTF8.GetByteCount(x);
            foreach (PayItem item in Shop)
            {
                int frequency = item.Frequency - (p.Bought.ContainsKey(item.Id) ? p.Bought[item.Id] : 0);
                if (SoldOut(item, p)) continue;
                bool monthActive = item.Type == PlayerPayment.PAYITEM_TYPE_MONTH && p.MonthDaysLeft > 0;
                // As PlayerPayment.OnGetPayment reads it: the fixed fields with the string lengths (bg, name, describe, english
                // describe, product id, icon), then the strings in the order it reads them (the bg is the item's name).
                s.Send(new Msg(NetRecvdMainCmd.PRT_PAYMENT).I32(item.Lucky ? ITEM_LUCKY : ITEM_GENERAL)
                    .U32(item.Lucky ? (uint)(item.EndSeconds - elapsed) : 0).U32(p.ShopVersion).U16(len(item.Name)).I32(item.Id)
                    .U16(len(item.Name)).U16(len(item.Describe)).U16(len(item.DescribeEn))
                    .I32(0).I32(item.Price).I32(item.Type).I32(item.Num).I32(item.Bonus).U16(len(item.ProductId)).U16(0)
                    .I32(item.Arg1).I32(0).I32(Math.Max(frequency, 0)).U8(monthActive ? 1 : 0)
                    .Body(item.Name).Body(item.ProductId).Body(item.Describe).Body(item.DescribeEn).Body(string.Empty).Body(item.Name));
            }
        }

        /// <summary>Seconds since the server's start, from which the limited pack runs its EndSeconds.</summary>
        double ShopElapsed() { return (DateTime.UtcNow - _shopOpened).TotalSeconds; }

        /// <summary>The limited pack is sold out for the player once bought Frequency times or once its time has ended.</summary>
        bool SoldOut(PayItem item, Player p)
        {
            return item.Lucky && ((p.Bought.ContainsKey(item.Id) ? p.Bought[item.Id] : 0) >= item.Frequency || item.EndSeconds <= ShopElapsed());
        }

        /// <summary>cmd 41: str product id, i16 item id, u32 price, i32 coins -> prt 71: u8 ack, str trade number.</summary>
        void OnTradeCreate(Session s, Req r)
        {
            int product = r.Str(), id = r.I16();
            r.U32(); r.I32();
            PayItem item = Shop.FirstOrDefault(x => x.Id == id && x.ProductId == r.Text(product));
            Player p = s.Account?.Player;
            if (p == null || item == null || SoldOut(item, p))
            {
                s.Send(new Msg(NetRecvdMainCmd.PRT_MDP_CREATE).U8(MDP_FAIL).Str(string.Empty));
                return;
            }
            var trade = new Trade { No = "T" + Convert.ToHexString(RandomNumberGenerator.GetBytes(6)), Account = s.Account, Item = item };
            Trades[trade.No] = trade;
            Server.Log("tcp {0}: trade {1} for {2}", s.NetId, trade.No, item.ProductId);
            s.Send(new Msg(NetRecvdMainCmd.PRT_MDP_CREATE).U8(MDP_OK).Str(trade.No));
        }

        /// <summary>cmd 42: str trade number, str order id, str receipt (the store's purchase JSON), str signature -> prt 72: u8 ack.
        /// The receipt must name the trade's product and carry the trade number as its payload; a trade is credited once.</summary>
        void OnTradeFinish(Session s, Req r)
        {
            int no = r.Str(), order = r.Str(), receipt = r.Str();
            r.Str();
            Trade trade;
            bool valid = Trades.TryGetValue(r.Text(no), out trade) && trade.Account == s.Account
                && (!trade.Settled || trade.OrderId == r.Text(order));
            try
            {
                JsonData json = JsonMapper.ToObject(r.Text(receipt));
                valid = valid && (string)json["orderId"] == r.Text(order) && (string)json["productId"] == trade.Item.ProductId
                    && (string)json["developerPayload"] == trade.No;
            }
            catch (Exception) { valid = false; }
            Server.Log("tcp {0}: settle {1} -> {2}", s.NetId, r.Text(no), valid);
            if (!valid)
            {
                s.Send(new Msg(NetRecvdMainCmd.PRT_MDP_FINISH).U8(MDP_FAIL));
                return;
            }
            if (!trade.Settled)
                Credit(s, trade, r.Text(order));
            s.Send(new Msg(NetRecvdMainCmd.PRT_MDP_FINISH).U8(MDP_OK));
        }

        void Credit(Session s, Trade trade, string orderId)
        {
            Player p = s.Account.Player;
            PayItem item = trade.Item;
            trade.Settled = true;
            trade.OrderId = orderId;
            if (item.Type == PlayerPayment.PAYITEM_TYPE_MONTH)
            {
                p.MonthDaysLeft = MONTH_CARD_DAYS;
                p.MonthClaimed = DateTime.MinValue;
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_MONTHCAKE_INFO, p.MonthDaysLeft, 1));
            }
            else
            {
                p.Money += item.Coins;
                s.Send(Money(p));
            }
            p.Bought[item.Id] = (p.Bought.ContainsKey(item.Id) ? p.Bought[item.Id] : 0) + 1;
            p.ShopVersion++;
            p.VipPaid += item.Price * 100;
            int vipLevels = Math.Min(VIP_PAY.Length, Table("vip_setting").Length);
            while (p.VipLevel < vipLevels && p.VipPaid >= VIP_PAY[p.VipLevel]) p.VipLevel++;
            OnVipInfo(s, 0, 0);
            if (p.WheelState == PlayerPaymentDefine.PLH_STATE_START && p.WheelButton == PlayerPaymentDefine.PLH_BUTTON_TYPE_PAYMENT && item.Type != PlayerPayment.PAYITEM_TYPE_MONTH)
            {
                p.WheelPaid = item.Coins;
                p.WheelButton = PlayerPaymentDefine.PLH_BUTTON_TYPE_GET_REWARD;
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLH_PAYMENT_VALUE, (int)p.WheelPaid, p.WheelRate));
            }
        }

        /// <summary>action 68: today's coins of the month card -> request 54 (0 ok, 1 already taken, 2 no card) and 53.</summary>
        void OnMonthClaim(Session s, int a, int b)
        {
            Player p = s.Account.Player;
            int ack = p.MonthDaysLeft <= 0 ? PlayerPayment.ACK_GET_MONTH_INVALID : p.MonthClaimed == DateTime.UtcNow.Date ? PlayerPayment.ACK_GET_MONTH_GETTED : PlayerPayment.ACK_GET_MONTH_OK;
            if (ack == PlayerPayment.ACK_GET_MONTH_OK)
            {
                p.Money += Shop.First(x => x.Type == PlayerPayment.PAYITEM_TYPE_MONTH).Num;
                p.MonthClaimed = DateTime.UtcNow.Date;
                if (--p.MonthDaysLeft == 0) p.ShopVersion++;
                s.Send(Money(p));
            }
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_GET_MONTH_ACK, ack));
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_MONTHCAKE_INFO, p.MonthDaysLeft, 0));
        }

        /// <summary>Whether the wheel is still on; one that ran out is closed (request 44 0).</summary>
        bool WheelOn(Session s, Player p)
        {
            if (p.WheelState != PlayerPaymentDefine.PLH_STATE_CLOSE && DateTime.UtcNow >= p.WheelEnd)
            {
                p.WheelState = PlayerPaymentDefine.PLH_STATE_CLOSE;
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLH_STATE, p.WheelState));
            }
            return p.WheelState != PlayerPaymentDefine.PLH_STATE_CLOSE;
        }

        /// <summary>action 61 (open: the offer starts) or 64 (load) -> requests 44, 45 and 42 (button, rate).</summary>
        void OnWheel(Session s, bool open)
        {
            Player p = s.Account.Player;
            if (!WheelOn(s, p) || !open && p.WheelState != PlayerPaymentDefine.PLH_STATE_START) return;
            p.WheelState = PlayerPaymentDefine.PLH_STATE_START;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLH_STATE, p.WheelState));
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLH_LAST_TIME, (int)(p.WheelEnd - DateTime.UtcNow).TotalSeconds));
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLH_SHOW_PANEL, p.WheelButton, p.WheelRate));
        }

        /// <summary>action 62: the spin draws a rate of the wheel -> request 47 (the next button: pay, and the rate).</summary>
        void OnWheelSpin(Session s, int a, int b)
        {
            Player p = s.Account.Player;
            if (!WheelOn(s, p) || p.WheelState != PlayerPaymentDefine.PLH_STATE_START || p.WheelButton != PlayerPaymentDefine.PLH_BUTTON_TYPE_START_TURN) return;
            p.WheelRate = PlayerPaymentDefine.REWARD_RATE[_wheelRandom.Next(PlayerPaymentDefine.REWARD_RATE.Length)];
            p.WheelButton = PlayerPaymentDefine.PLH_BUTTON_TYPE_PAYMENT;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLH_SHOW_REWARD_RATE, p.WheelButton, p.WheelRate));
        }

        /// <summary>action 63: the award, the coins paid since the spin at the drawn rate (per cent) -> money, request 48, and the wheel closes.</summary>
        void OnWheelReward(Session s, int a, int b)
        {
            Player p = s.Account.Player;
            if (!WheelOn(s, p) || p.WheelButton != PlayerPaymentDefine.PLH_BUTTON_TYPE_GET_REWARD) return;
            p.Money += p.WheelPaid / 100 * p.WheelRate;
            p.WheelState = PlayerPaymentDefine.PLH_STATE_CLOSE;
            s.Send(Money(p));
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLH_CAN_GET_REWARD, 0));
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLH_STATE, p.WheelState));
        }
    }

    public partial class Web
    {
        /// <summary>Pages by path, each given the query and giving the reply body.</summary>
        public readonly Dictionary<string, Func<Dictionary<string, string>, string>> Pages = new Dictionary<string, Func<Dictionary<string, string>, string>>();

        /// <summary>The platform's check key: the md5 hex of the parts and the secret, its first and last 12 characters.</summary>
        static string CheckKey(params object[] parts)
        {
            string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(parts) + GameState.PLATFORM_SECRET))).ToLowerInvariant();
            return md5.Substring(0, 12) + md5.Substring(md5.Length - 12);
        }

        static string Arg(Dictionary<string, string> q, string key) { return q.ContainsKey(key) ? q[key] : string.Empty; }

        void RegisterPlatform()
        {
            Pages["/platform/token"] = PlatformToken;
            Pages["/platform/login"] = PlatformLogin;
        }

        /// <summary>The token API: gameid, timestamp, account_type, srctype, gameaccount, checkkey -> {"code": "1", "data": "{\"token\": ...}"}.</summary>
        string PlatformToken(Dictionary<string, string> q)
        {
            uint accountNo;
            bool ok = Arg(q, "gameid") == GameState.PLATFORM_GAME_ID.ToString() && uint.TryParse(Arg(q, "gameaccount"), out accountNo)
                && _game.Accounts.Values.Any(a => a.AccountNo == accountNo)
                && Arg(q, "checkkey") == CheckKey(Arg(q, "gameid"), Arg(q, "gameaccount"), Arg(q, "account_type"), Arg(q, "srctype"), Arg(q, "timestamp"));
            var reply = new JsonData();
            reply["code"] = ok ? "1" : "0";
            if (ok)
            {
                string token = Random(16);
                _game.PlatformTokens[token] = uint.Parse(Arg(q, "gameaccount"));
                var data = new JsonData();
                data["token"] = token;
                reply["data"] = data.ToJson();
            }
            return reply.ToJson();
        }

        /// <summary>The platform's member page (the top-up is made there): gameid, token, redirectno, timestamp, checkkey, showtype, data.</summary>
        string PlatformLogin(Dictionary<string, string> q)
        {
            uint accountNo;
            if (!_game.PlatformTokens.TryGetValue(Arg(q, "token"), out accountNo)
                || Arg(q, "checkkey") != CheckKey(Arg(q, "gameid"), Arg(q, "token"), Arg(q, "redirectno"), Arg(q, "timestamp")))
                return "refused";
            return "top-up for game account " + accountNo;
        }
    }
}
