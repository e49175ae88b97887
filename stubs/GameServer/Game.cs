// Game server stand-in (the real server is not rebuilt): its in-memory state (accounts, players, money) and the TCP handlers by cmd id.
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Net.NetCmd;
using Game.Play.Info;

namespace GameServer
{
    public partial class Account
    {
        public string Gid;
        public string Password;
        public int AccountNo;
        public string Locale = "en_US";
        /// <summary>The authcode of the last web log-in; the TCP log-in must bring it.</summary>
        public string Authcode;
        /// <summary>Null until the client creates the character (cmd 32).</summary>
        public Player Player;
    }

    public partial class Player
    {
        public string Nickname = PlayerNickNameDefine.FIRST_LONGIN_NICKNAME_2;
        public int Level = 1;
        public ulong Exp;
        public long Money = GameState.START_MONEY;
        // PanelPlayerInfo's first head (photo 1 is the Facebook picture, 0 none).
        public int Photo = 2;
        public byte[] Look;
        /// <summary>The VIP level and the sum the player paid, in US cents.</summary>
        public int VipLevel, VipPaid;
    }

    public partial class GameState
    {
        public const long START_MONEY = 100000;
        // HandlerEnterProc's cases: 31 create the character, 5 go to the lobby.
        const int ENTER_NEW_CHARACTER = 31, ENTER_LOBBY = 5;
        // ShowLoginFailMsg's codes.
        const int LOGIN_FAIL = 1, LOGIN_AUTH_FAIL = 2, LOGIN_DUPLICATE = 3, LOGIN_LOCKED = 12, LOGIN_NO_ACCOUNT = 14;
        // AccLogin's user type: 1 an account and its password (else a web uid and its authcode).
        const int USERTYPE_ACCOUNT = 1;

        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public readonly List<Session> Sessions = new List<Session>();
        /// <summary>The table types the lobby lists (prt 10): the normal tables of InGameDefine.RACEING_SCENE_3DOBJ.</summary>
        public readonly List<int> TableTypes = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        /// <summary>Handlers by client cmd.</summary>
        public readonly Dictionary<int, Action<Session, Req>> Handlers = new Dictionary<int, Action<Session, Req>>();
        /// <summary>CMD_ACTION (6) handlers by sub type, called with valueA and valueB.</summary>
        public readonly Dictionary<int, Action<Session, int, int>> Actions = new Dictionary<int, Action<Session, int, int>>();
        int _nextAccountNo = 1000001;

        public GameState()
        {
            Handlers[NetSendCmd.CMD_VALIDLOGIN_GAMESVR] = OnLogin;
            // AccLogin sends its log-in as FrontendLoginDefine.LOGIN_REQ (4) in cmd 2's layout; NetAgent.Login's cmd 4 is empty.
            Handlers[NetSendCmd.CMD_LOGIN] = (s, r) => { if (r.Count > 0) OnLogin(s, r); else OnEnter(s, r); };
            Handlers[NetSendCmd.CMD_FREE_FITTING_ROOM] = OnNewCharacter;
            Handlers[NetSendCmd.CMD_NOT_DO_ANY_THING] = (s, r) => s.Send(new Msg(NetRecvdMainCmd.PRT_NOT_DO_ANY_THING));
            Handlers[NetSendCmd.CMD_ACTION] = OnAction;
            Handlers[NetSendCmd.CMD_REQUEST_GAMETABLELIST] = OnTableList;
            Actions[NetSendSubCmd.ACT_TYPE_GET_VIP_INFO] = OnVipInfo;
            RegisterSocial();
            RegisterDevTools();
            RegisterConnection();
            RegisterRace();
            RegisterPayment();
            RegisterProfile();
            RegisterTeaching();
            RegisterHhr();
        }

        public Account AddAccount(string gid, string password)
        {
            lock (this)
            {
                var acc = new Account { Gid = gid, Password = password, AccountNo = _nextAccountNo++ };
                Accounts[gid] = acc;
                return acc;
            }
        }

        public Account FindAccount(string gid)
        {
            Account acc;
            // A Facebook log-in names its account by the Facebook uid.
            return gid == null ? null : Accounts.TryGetValue(gid, out acc) ? acc : Accounts.Values.FirstOrDefault(a => a.FacebookUid == gid);
        }

        public void Dispatch(Session s, Req r)
        {
            lock (this)
            {
                Action<Session, Req> handler;
                if (Handlers.TryGetValue(r.Cmd, out handler))
                    handler(s, r);
                else
                    Server.Log("tcp {0}: no handler for cmd {1}", s.NetId, r.Cmd);
            }
        }

        public void Joined(Session s) { lock (this) Sessions.Add(s); }
        public void Left(Session s) { lock (this) Sessions.Remove(s); }

        public static Msg Require(int sub, int a, int b = 0)
        {
            return new Msg(NetRecvdMainCmd.PRT_REQUIRE).U16(sub).I32(a).I32(b);
        }

        /// <summary>cmd 2: i16 type, str uid, str version, str authcode (or password), u8, u8, i32 ×3, i16 device.</summary>
        void OnLogin(Session s, Req r)
        {
            int type = r.I16(), uid = r.Str(), version = r.Str(), code = r.Str();
            r.U8(); r.U8(); r.I32(); r.I32(); r.I32(); r.I16();
            Account acc = FindAccount(r.Text(uid));
            string expected = acc == null ? null : type == USERTYPE_ACCOUNT ? acc.Password : acc.Authcode;
            Admit(s, acc, type, expected == r.Text(code), r.Text(uid));
        }

        /// <summary>The log-in's checks; an account already on another connection is refused.</summary>
        void Admit(Session s, Account acc, int type, bool codeOk, string who)
        {
            int fail = acc == null ? LOGIN_NO_ACCOUNT : !codeOk ? LOGIN_AUTH_FAIL : acc.Locked ? LOGIN_LOCKED
                : Sessions.Any(o => o != s && o.Account == acc) ? LOGIN_DUPLICATE : 0;
            Server.Log("tcp {0}: log-in {1} type {2} -> {3}", s.NetId, who, type, fail);
            if (fail != 0)
            {
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_LOGIN_ACK, fail));
                return;
            }
            s.Account = acc;
            s.WebType = type;
            TakeMovedSeat(s);
        }

        /// <summary>cmd 4: self data and the lobby, or first the new character.</summary>
        void OnEnter(Session s, Req r)
        {
            if (s.Account == null)
            {
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_LOGIN_ACK, LOGIN_FAIL));
                return;
            }
            if (s.Account.Player == null)
            {
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_ENTER_PROC, ENTER_NEW_CHARACTER));
                return;
            }
            s.Send(SelfData(s));
            // A log-in at a table (after a move, or a reconnect whose rejoin takes the older connection's seat) is no entry to the lobby,
            // whose messages (the settings, the tutorial) the gamble's receiver does not take.
            if (!Seats.Keys.Any(x => x.Account == s.Account))
            {
                EnterSocial(s);
                EnterProfile(s);
                EnterTeaching(s);
                // The auto-bet state the server keeps (an offline bet that went on while the game was closed).
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_AUTOBET_STATE, (int)s.Account.Player.AutoBet));
            }
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_ENTER_PROC, ENTER_LOBBY));
        }

        /// <summary>cmd 32: the new character's 20 look bytes.</summary>
        void OnNewCharacter(Session s, Req r)
        {
            if (s.Account == null || s.Account.Player != null)
                return;
            var look = new byte[20];
            for (int i = 0; i < look.Length; i++) look[i] = (byte)r.U8();
            s.Account.Player = new Player { Look = look };
            OnEnter(s, r);
        }

        /// <summary>prt 2, as PlayerInfo.HandlerPlayerSelfInfo reads it.</summary>
        public Msg SelfData(Session s)
        {
            Account acc = s.Account;
            Player p = acc.Player;
            return new Msg(NetRecvdMainCmd.PRT_SELF).U32(s.NetId).U8(0).U32((uint)acc.AccountNo).I16(s.WebType)
                .U64(p.Exp).I16(p.Level).I64(p.Money).U8(p.Photo)
                .Str(acc.Gid).Str(p.Nickname).Str(acc.Gid);
        }

        /// <summary>cmd 6: i16 sub type, i32 valueA, i32 valueB.</summary>
        void OnAction(Session s, Req r)
        {
            int sub = r.I16(), a = r.I32(), b = r.I32();
            Action<Session, int, int> action;
            if (s.Account != null && s.Account.Player != null && Actions.TryGetValue(sub, out action))
                action(s, a, b);
            else
                Server.Log("tcp {0}: no action {1}", s.NetId, sub);
        }

        /// <summary>cmd 12 (PlayerLobby.AskTableList) -> prt 10: u8 n, n × u8 table type.</summary>
        void OnTableList(Session s, Req r)
        {
            var msg = new Msg(NetRecvdMainCmd.PRT_UPDATE_GAMETABLELIST).U8(TableTypes.Count);
            foreach (int type in TableTypes) msg.U8(type);
            s.Send(msg);
        }

        /// <summary>action 49 -> prt 104: i32 level, i32 paid, i32 the sum the next level needs (0 at the top level).</summary>
        void OnVipInfo(Session s, int a, int b)
        {
            Player p = s.Account.Player;
            s.Send(new Msg(NetRecvdMainCmd.PRT_VIP_INFO).I32(p.VipLevel).I32(p.VipPaid).I32(p.VipLevel < VIP_PAY.Length ? VIP_PAY[p.VipLevel] : 0));
        }
    }
}
