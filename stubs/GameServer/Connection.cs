// Game server stand-in (the real server is not rebuilt): the connection's jobs — the move to another server, the heartbeat,
// the push key, kicks and dropped connections.
using System;
using System.Linq;
using Game.Net.NetCmd;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>A locked account's log-in is refused (login ack 12).</summary>
        public bool Locked;
        /// <summary>The client's push registration id (cmd 44) and language index (action 74).</summary>
        public string PushKey;
        public int Language = -1;
        /// <summary>The seat a move to another server carries, until the account logs in there.</summary>
        public Seat MovedSeat;
    }

    public partial class GameState
    {
        // The web type that moves with cmd 3 and the account number (ConnectedCrossServer).
        const int WEBTYPE_EXTERNAL = 2;
        // HandlerHeartbeatCmd reads a size (over 4: a u32 server time follows).
        const int HEARTBEAT_SIZE = 8;

        void RegisterConnection()
        {
            Handlers[NetSendCmd.CMD_VALIDLOGIN_GAMESVR_BY_EXTERNAL_ACC] = OnAccountNoLogin;
            Handlers[NetSendCmd.CMD_RELOGIN] = OnEnter;
            Handlers[NetSendCmd.CMD_HEARTBEAT_REQ] = (s, r) =>
                s.Send(new Msg(NetRecvdMainCmd.PRT_HEARTBEAT_REP).I32(HEARTBEAT_SIZE).U32((uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
            Handlers[NetSendCmd.CMD_CHECK_PUSH_KEY] = (s, r) => { if (s.Account != null) s.Account.PushKey = r.Text(r.Str()); };
            Actions[NetSendSubCmd.ACT_TYPE_CHECK_PUSH_LANGUAGE] = (s, a, b) => s.Account.Language = a;
        }

        /// <summary>cmd 3: str account number, str version, str authcode, u8, u8, i32 ×3, i16 device.</summary>
        void OnAccountNoLogin(Session s, Req r)
        {
            int no = r.Str(), version = r.Str(), code = r.Str();
            r.U8(); r.U8(); r.I32(); r.I32(); r.I32(); r.I16();
            Account acc = Accounts.Values.FirstOrDefault(a => a.AccountNo.ToString() == r.Text(no));
            Admit(s, acc, WEBTYPE_EXTERNAL, acc != null && acc.Authcode == r.Text(code), r.Text(no));
        }

        /// <summary>prt 6: sends the player to ip:port with its authcode, which the stand-in's servers share (a reconnect there brings
        /// the web log-in's first packet), and this server lets it go (a seat goes with it); an empty ip asks it to log in again here (cmd 5).</summary>
        public void Move(Account acc, string ip, int port)
        {
            lock (this)
            {
                Session s = SessionOf(acc);
                s.Send(new Msg(NetRecvdMainCmd.PRT_CHANGEGAMETABLE).U32(0).U8(0).I16(0).Str(ip).I16(port).Str(acc.Authcode));
                if (string.IsNullOrEmpty(ip)) return;
                s.Account = null;
                if (!Seats.TryGetValue(s, out acc.MovedSeat)) return;
                Seats.Remove(s);
                acc.MovedSeat.Timer?.Dispose();
            }
        }

        /// <summary>The log-in after a move: the player sits at the table it came from, where the round in progress goes on (its betting
        /// or red countdown ends when it was due); the client asks for the next round after the race.</summary>
        void TakeMovedSeat(Session s)
        {
            Seat seat = s.Account.MovedSeat;
            if (seat == null) return;
            s.Account.MovedSeat = null;
            Seats[s] = seat;
            if (seat.Due != null) Arm(s, seat, (seat.Due.Value - DateTime.Now).TotalSeconds);
        }

        /// <summary>A web log-in starts a new game: the seat a closed connection of the account kept for a reconnect's rejoin goes.</summary>
        public void LeaveClosedSeats(Account acc)
        {
            lock (this)
                foreach (Session old in Seats.Keys.Where(x => x.Account == acc && !Sessions.Contains(x)).ToList())
                {
                    Seats[old].Timer?.Dispose();
                    Seats.Remove(old);
                }
        }

        /// <summary>Request 62 to every player, then closes them all.</summary>
        public void CloseAll()
        {
            lock (this)
                foreach (Session s in Sessions.ToArray())
                {
                    s.Send(Require(NetRecvdSubCmd.REQ_TYPE_SERVER_CLOSE_KICK, 0));
                    s.Close();
                }
        }

        /// <summary>The GM kick: request 64, then the connection closes.</summary>
        public void Kick(Account acc)
        {
            lock (this)
            {
                Session s = SessionOf(acc);
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_KICK_TO_LOGIN, 0));
                s.Close();
            }
        }

        /// <summary>The server console's commands: drop GID, kick GID, move GID [IP PORT], race GID MODE [DRAW], lock GID, close, and the operator's
        /// level GID N, wheel GID SECONDS, rank-close, winner, bulletin ID, whr OPEN_SECONDS LENGTH_SECONDS.</summary>
        public string Command(string line)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int port = 0, n = 0, m = 0;
            lock (this)
            {
                Account acc = w.Length > 1 ? FindAccount(w[1]) : null;
                if (w.Length == 1 && w[0] == "close")
                    CloseAll();
                else if (w.Length == 1 && w[0] == "rank-close")
                    CloseRankPeriod();
                else if (w.Length == 1 && w[0] == "winner")
                    AnnounceDummyWin();
                else if (w.Length == 2 && w[0] == "bulletin" && int.TryParse(w[1], out n) && Table("bulletin").Any(e => e.GetProperty("id").GetInt32() == n))
                    SetBulletin(n, true);
                else if (w.Length == 3 && w[0] == "whr" && int.TryParse(w[1], out n) && int.TryParse(w[2], out m))
                    WhrEnd = (WhrStart = DateTime.Now.AddSeconds(n)).AddSeconds(m);
                else if (acc != null && w[0] == "lock")
                    acc.Locked = true;
                else if (acc != null && w.Length == 3 && w[0] == "wheel" && int.TryParse(w[2], out n))
                    OfferLuckyWheel(acc, n);
                else if (acc != null && w.Length == 3 && w[0] == "level" && int.TryParse(w[2], out n))
                    SetLevel(acc, n);
                else if (acc != null && SessionOf(acc) == null)
                    return w[1] + " is not on";
                else if (acc != null && w[0] == "drop")
                    Drop(acc);
                else if (acc != null && w[0] == "kick")
                    Kick(acc);
                else if (acc != null && w[0] == "move" && (w.Length == 2 || w.Length == 4 && int.TryParse(w[3], out port)))
                    Move(acc, w.Length == 4 ? w[2] : string.Empty, port);
                else if (acc != null && w[0] == "race" && TryRace(w, out var mode, out var draw))
                    SetNextRace(acc.Player, mode, draw);
                else
                    return "usage: drop GID, kick GID, move GID [IP PORT], race GID MODE [DRAW], lock GID, close, level GID N, wheel GID SECONDS, rank-close, winner, bulletin ID, whr OPEN_SECONDS LENGTH_SECONDS";
            }
            return "done: " + line;
        }

        /// <summary>Closes the player's connection with no word.</summary>
        public void Drop(Account acc)
        {
            lock (this) SessionOf(acc).Close();
        }
    }
}
