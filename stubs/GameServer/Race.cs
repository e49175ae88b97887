// Game server stand-in (the real server is not rebuilt): tables, betting rounds on a timer, the race's result, mode,
// jackpot draw and data, money taken and paid, auto-bet and offline bet.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Game.Gamble;
using Game.Net.NetCmd;
using Game.Net.Gamble;
using Game.Play.AutoBet;

namespace GameServer
{
    /// <summary>A table type as the server runs it.</summary>
    public class Table
    {
        public int Type;
        public int MinStake = GambleDefine.STAKE_VALUE_5000;
        public bool Open = true;
        public int Capacity = 100;
        /// <summary>The jackpot: gathered from the stakes, from JACKPOT_START again once a five-star draw has won it.</summary>
        public const long JACKPOT_START = 1000000;
        public long Jackpot = JACKPOT_START;
        /// <summary>The rounds drawn, newest first: the one running and the 7 before it that prt 90 sub 9 shows.</summary>
        public readonly List<Round> History = new List<Round>();
    }

    /// <summary>One betting round, drawn by the server: lanes' horses, odds, finishing order; and the player's bets.</summary>
    public class Round
    {
        public int Session;
        public int[] Horses = new int[6];
        /// <summary>Odds × 100 in the client's key order: "1".."6", then "1|2", "1|3" .. "5|6".</summary>
        public int[] Odds = new int[21];
        /// <summary>Lanes 1..6 from first to last.</summary>
        public int[] Order;
        /// <summary>PlayerInfo.playerState: 1 betting, 2 red countdown, 3 racing.</summary>
        public int State;
        public int Stake;
        /// <summary>Bet numbers as the client sends them (1..6 single, ij pair with i &lt; j), one per bet of Stake.</summary>
        public readonly List<int> Bets = new List<int>();
        /// <summary>All the round paid, with JackpotWon, the jackpot of a five-star draw.</summary>
        public long Won, JackpotWon;
        public GambleData.RacingType Mode;
        /// <summary>The jackpot draw: six numbers (0s: no draw) and its type, from how many meet the finishing order place by place.</summary>
        public int[] Lottery = new int[6];
        public LotteryType Draw;

        public static int KeyIndex(int bet)
        {
            if (bet <= GambleDefine.MAX_HORSE_NUMBER) return bet - 1;
            int index = GambleDefine.MAX_HORSE_NUMBER;
            for (int i = 1; i < GambleDefine.MAX_HORSE_NUMBER; i++)
                for (int j = i + 1; j <= GambleDefine.MAX_HORSE_NUMBER; j++, index++)
                    if (bet == i * 10 + j) return index;
            return -1;
        }

        public static int Pair(int a, int b) => Math.Min(a, b) * 10 + Math.Max(a, b);

        /// <summary>The bets that win, as the settle lists them, at stake × odds: the winner's single and the first two's pair; in a double
        /// line the first two's singles and the pairs of the first three; with the god horse every single and the winner's pair with each
        /// other horse; twice that in double odds.</summary>
        public long Payout(IEnumerable<int> bets, int stake)
        {
            int[] o = Order;
            int[] wins = Mode == GambleData.RacingType.GodHorse ? o.Concat(o.Skip(1).Select(x => Pair(o[0], x))).ToArray()
                : Mode == GambleData.RacingType.DoubleLine ? new[] { o[0], o[1], Pair(o[0], o[1]), Pair(o[0], o[2]), Pair(o[1], o[2]) }
                : new[] { o[0], Pair(o[0], o[1]) };
            return bets.Where(wins.Contains).Sum(b => (long)stake * Odds[KeyIndex(b)] / 100) * (Mode == GambleData.RacingType.DoubleOdds ? 2 : 1);
        }
    }

    /// <summary>A player at a table.</summary>
    public class Seat
    {
        public Table Table;
        public int Stake;
        public Round Round;
        public Timer Timer;
        /// <summary>When the timer runs the round's next step (the red countdown, then the race); null once it has.</summary>
        public DateTime? Due;
        /// <summary>Set once the player has been told to wait out the table's race in progress (request 25).</summary>
        public bool Waited;
    }

    /// <summary>What the server bets for a player who set offline auto-bet, and what it made.</summary>
    public class OfflineBet
    {
        public Table Table;
        public int Stake;
        public List<int> Bets = new List<int>();
        public readonly List<Round> Results = new List<Round>();
        public Timer Timer;
    }

    public partial class Player
    {
        public AutoBetState AutoBet;
        /// <summary>Set while the server bets for the player away on offline auto-bet.</summary>
        public OfflineBet OfflineBet;
        /// <summary>The mode and jackpot draw of the player's next normal round, as the typed line race sets them.</summary>
        public (GambleData.RacingType Mode, LotteryType Draw)? NextRace;
    }

    public partial class GameState
    {
        // The BRALENO horse ids of horse_data.
        const int HORSE_KINDS = 8;
        // The sub types of prts 83/88/89/90 (NetReceiverGamble.GetPacketFromSvr).
        const int SUB_CAN_START = 2, SUB_JP_RANK = 6, SUB_JP_MONEY = 7, SUB_HISTORY = 9, SUB_SESSION = 10;
        // PanelLobby.EnterTableFailRep's ack codes.
        const int ENTER_BUSY = 1, ENTER_CLOSED = 3;
        // PanelSettle's three-star prize, in stakes.
        const int THREE_STAR_STAKES = 5;

        /// <summary>Seconds of betting, then of the red countdown, in each round.</summary>
        public int BetSeconds = 15;
        public int RedSeconds = (int)GambleDefine.BRALENO_RED_WAIT_TIME_MAX;
        /// <summary>Seconds between the rounds the server bets for a player away on offline auto-bet.</summary>
        public int OfflineRoundSeconds = 10;
        /// <summary>On, normal rounds draw their racing mode and jackpot draw; off (the tests), each is a plain race with no draw
        /// unless the typed line race sets it.</summary>
        public bool RandomRaces = true;
        public readonly Dictionary<int, Table> Tables = new Dictionary<int, Table>();
        public readonly Dictionary<Session, Seat> Seats = new Dictionary<Session, Seat>();
        int _nextSession = 1000;

        void RegisterRace()
        {
            // The tables of hr_table, with their minimum stakes.
            int[] minStakes = { 0, 5000, 5000, 5000, 50000, 50000, 100000, 100000, 500000, 500000 };
            for (int type = 1; type < minStakes.Length; type++)
                Tables[type] = new Table { Type = type, MinStake = minStakes[type] };
            Actions[NetSendSubCmd.ACT_TYPE_TRY_JOIN_GAME_BY_AREA] = OnJoinTable;
            Actions[NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME] = (s, a, b) => LeaveTable(s);
            Actions[NetSendSubCmd.ACT_TYPE_TYR_TO_START_WHR_GAMBLE] = (s, a, b) => StartRound(s);
            Handlers[NetSendCmd.CMD_PLAYER_GAMBLE] = (s, r) => StartRound(s);
            Handlers[NetSendCmd.CMD_PLAYER_GAMBLE_EX] = OnChangeStake;
            Handlers[NetSendCmd.CMD_PLAYER_BRALENO_ADD_BET] = (s, r) => OnBet(s, r.U8());
            Handlers[NetSendCmd.CMD_PLAYER_WHR_ADD_BET] = (s, r) => { r.U8(); OnBet(s, r.U8()); };
            Actions[NetSendSubCmd.ACT_TYPE_CHANGE_AUTO_BET_STATE] = OnAutoBetState;
            Actions[NetSendSubCmd.ACT_TYPE_ASK_OFFLINE_BET_DATAS] = OnAskOfflineBet;
            Actions[NetSendSubCmd.ACT_TYPE_CLOSE_OFFLINE_BET] = (s, a, b) => { StopOfflineBet(s.Account.Player); s.Send(Require(NetRecvdSubCmd.REQ_TYPE_AUTOBET_STATE, (int)AutoBetState.None)); };
        }

        /// <summary>action 15: A = 594176 | table type, B = table id -> prt 11 the table type, or request 61 a failure.</summary>
        void OnJoinTable(Session s, int area, int tableId)
        {
            Table table;
            Tables.TryGetValue(area & 0xFF, out table);
            int fail = table == null || !table.Open ? ENTER_CLOSED : Seats.Values.Count(x => x.Table == table) >= table.Capacity ? ENTER_BUSY : 0;
            Server.Log("tcp {0}: join table {1} -> {2}", s.NetId, area & 0xFF, fail);
            if (fail != 0)
            {
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_ENTER_TABLE_ACK, fail));
                return;
            }
            StopOfflineBet(s.Account.Player);
            // A player sits at one table: a seat an older connection of the account kept goes, or, at this table (a reconnect's
            // rejoin), comes to this one with its round, stake and bets, which the next start shows again.
            var seat = new Seat { Table = table, Stake = table.MinStake };
            foreach (Session old in Seats.Keys.Where(x => x.Account == s.Account).ToList())
            {
                Seats[old].Timer?.Dispose();
                if (Seats[old].Table == table) seat = Seats[old];
                Seats.Remove(old);
            }
            seat.Waited = false;
            Seats[s] = seat;
            s.Send(new Msg(NetRecvdMainCmd.PRT_ENTER_GAME_TABLE_TYPE).U8(table.Type));
        }

        /// <summary>action 9: back to the lobby (prt 11 type 0); the bets of a round not yet raced go back to the player (prt 91);
        /// an offline auto-bet goes on without the player from the next round.</summary>
        void LeaveTable(Session s)
        {
            Seat seat;
            if (!Seats.TryGetValue(s, out seat)) return;
            seat.Timer?.Dispose();
            // Still at the table: a level-up goes out as the table's receiver takes it.
            RacedExp(s, seat);
            Seats.Remove(s);
            Player p = s.Account.Player;
            if (seat.Round?.State == 1 && seat.Round.Bets.Count > 0)
            {
                p.Money += (long)seat.Round.Stake * seat.Round.Bets.Count;
                s.Send(Money(p));
            }
            if (p.AutoBet == AutoBetState.OfflineAutoBet && seat.Round != null)
                StartOfflineBet(p, seat);
            s.Send(new Msg(NetRecvdMainCmd.PRT_ENTER_GAME_TABLE_TYPE).U8(0));
        }

        Round Draw(Table table)
        {
            var round = new Round { Session = ++_nextSession };
            round.Horses = Enumerable.Range(1, HORSE_KINDS).OrderBy(x => Random.Next()).Take(6).ToArray();
            round.Order = Enumerable.Range(1, 6).OrderBy(x => Random.Next()).ToArray();
            // Odds with one decimal, as the client shows them: singles 1.5 to 9.9, pairs 3.0 to 29.9.
            for (int i = 0; i < round.Odds.Length; i++)
                round.Odds[i] = i < 6 ? Random.Next(15, 100) * 10 : Random.Next(30, 300) * 10;
            table.History.Insert(0, round);
            if (table.History.Count > GambleDefine.HISTORY_NUMBER + 1) table.History.RemoveAt(table.History.Count - 1);
            return round;
        }

        /// <summary>cmd 48 (u8 GameStart) or action 48 (WHR): a new round at the player's table, on a timer; a round still betting or in
        /// its red countdown (a reconnect's rejoin) goes out again with its bets and time left, and goes on to its race.</summary>
        void StartRound(Session s)
        {
            Seat seat;
            if (!Seats.TryGetValue(s, out seat) || WaitForRaceInProgress(s, seat)) return;
            Table table = seat.Table;
            Round round = seat.Round;
            bool again = round?.State == 1 || round?.State == 2;
            double left = again ? Math.Max(0, (seat.Due - DateTime.Now)?.TotalSeconds ?? 0) : BetSeconds;
            if (!again)
            {
                seat.Timer?.Dispose();
                RacedExp(s, seat);
                round = seat.Round = Draw(table);
                DrawRace(round, s.Account.Player);
                round.Stake = seat.Stake;
                round.State = 1;
            }
            bool whr = table.Type == WHR_TABLE;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_BET_STATE, round.Stake));
            // The horses first: the odds' hot list names them.
            var horses = new Msg(NetRecvdMainCmd.PRT_GAMBLE_HORSEID);
            foreach (int h in round.Horses) horses.U16(h);
            s.Send(horses);
            s.Send(OddsMsg(round));
            s.Send(OrderMsg(round.Order, round.Mode, round.Lottery, round.Draw));
            // With the order, so that a race started early (the GM panel) has its data.
            SendRaceData(s, round.Order);
            s.Send(JackpotMsg(table));
            var history = new Msg(NetRecvdMainCmd.PRT_PLAYER_RANK_HISTORY).U8(SUB_HISTORY);
            for (int i = 1; i <= GambleDefine.HISTORY_NUMBER; i++)
                history.U64(i < table.History.Count ? HistoryRow(table.History[i]) : 0);
            s.Send(history);
            s.Send(new Msg(NetRecvdMainCmd.PRT_PLAYER_GAMBLE).U8(SUB_CAN_START));
            if (whr) s.Send(new Msg(NetRecvdMainCmd.PRT_WHR_HORSE_INFO_SESSION_TEXT).U32((uint)round.Session));
            else s.Send(new Msg(NetRecvdMainCmd.PRT_PLAYER_GAMBLE).U8(SUB_SESSION).U32((uint)round.Session));
            s.Send(new Msg(NetRecvdMainCmd.PRT_NOW_GAMBLE_LAST_TIME).U8(0).U8(round.State == 1 ? (int)Math.Ceiling(left) : 0));
            for (int i = 0; i < round.Bets.Count; i++) s.Send(BetMsg(table, round, i));
            if (round.State == 2)
            {
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLAYER_STATE, round.State));
                s.Send(new Msg(NetRecvdMainCmd.PRT_WILL_WIN_MONEY).U64((ulong)(round.Won - round.JackpotWon)));
            }
            Arm(s, seat, left);
        }

        /// <summary>The round's bet i taken: request 32, or prt 103 with the round's bets so far on WHR.</summary>
        static Msg BetMsg(Table table, Round round, int i)
        {
            if (table.Type == WHR_TABLE) return new Msg(NetRecvdMainCmd.PRT_WHR_CALL_BACK_BET_DATA).U64((ulong)(round.Stake * (i + 1))).U8(round.Bets[i]);
            return Require(NetRecvdSubCmd.REQ_TYPE_BET_DATA, round.Stake, round.Bets[i]);
        }

        /// <summary>The round's next step on the seat's timer after the seconds: the red countdown after the betting, the race after that.</summary>
        void Arm(Session s, Seat seat, double seconds)
        {
            Round round = seat.Round;
            seat.Timer?.Dispose();
            seat.Due = DateTime.Now.AddSeconds(seconds);
            seat.Timer = new Timer(_ =>
            {
                lock (this)
                {
                    if (seat.Round != round || !Sessions.Contains(s)) return;
                    seat.Due = null;
                    if (round.State == 1) RedCountdown(s, seat);
                    else StartRace(s, round);
                }
            }, null, (int)Math.Max(0, seconds * 1000), Timeout.Infinite);
        }

        /// <summary>A player who has just sat down first waits out the table's race in progress: request 25 with the seconds
        /// left less one (0: the rounds here are each player's own). The client's wait screen takes over from the loading
        /// screen of the way in and closes itself at the start, and the client's next start begins the round.</summary>
        bool WaitForRaceInProgress(Session s, Seat seat)
        {
            if (seat.Waited) return false;
            seat.Waited = true;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_RACING_REMAIN, 0));
            return true;
        }

        /// <summary>History row: racing mode · 10^14 + each lane's place as six digits · 10^8 + winner's odds · 10^4 + the pair's odds.</summary>
        static ulong HistoryRow(Round r)
        {
            ulong places = 0;
            for (int lane = 1; lane <= 6; lane++) places = places * 10 + (ulong)(Array.IndexOf(r.Order, lane) + 1);
            int first = r.Order[0], second = r.Order[1];
            ulong pairOdds = (ulong)r.Odds[Round.KeyIndex(Round.Pair(first, second))];
            return (ulong)r.Mode * GambleDefine.RACINGMOD_PLACE + places * GambleDefine.RANK_PLACE
                + (ulong)r.Odds[first - 1] * GambleDefine.ODD_ALONE_WIN_PLACE + pairOdds;
        }

        /// <summary>Betting ends: the payout goes out (the settle adds a jackpot won to prt 102's), then the race starts.</summary>
        void RedCountdown(Session s, Seat seat)
        {
            Round round = seat.Round;
            round.State = 2;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLAYER_STATE, round.State));
            Player p = s.Account.Player;
            if (round.Draw == LotteryType.Bingo_five) s.Send(JackpotMsg(seat.Table));
            round.Won = Winnings(seat.Table, round);
            Settled(s, seat.Table, round);
            p.Money += round.Won;
            s.Send(new Msg(NetRecvdMainCmd.PRT_WILL_WIN_MONEY).U64((ulong)(round.Won - round.JackpotWon)));
            Server.Log("tcp {0}: round {1} order {2} bets {3} won {4}", s.NetId, round.Session, string.Join("", round.Order), string.Join(",", round.Bets), round.Won);
            Arm(s, seat, RedSeconds);
        }

        /// <summary>The red countdown ends: the race starts (request 29 state 3), with the money after the payout.</summary>
        void StartRace(Session s, Round round)
        {
            round.State = 3;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_PLAYER_STATE, round.State));
            s.Send(Money(s.Account.Player));
        }

        /// <summary>prt 85: the round's odds × 100 in the client's key order.</summary>
        static Msg OddsMsg(Round round)
        {
            var odds = new Msg(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_ODDS);
            foreach (int o in round.Odds) odds.U16(o);
            return odds;
        }

        /// <summary>prt 88 sub 6: the jackpot draw's numbers (0s: none), the finishing order, the racing type and the draw's type.</summary>
        static Msg OrderMsg(int[] order, GambleData.RacingType type, int[] lottery = null, LotteryType draw = LotteryType.None)
        {
            var rank = new Msg(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_JP_RANK).U8(SUB_JP_RANK);
            for (int i = 0; i < 6; i++) rank.U8(lottery?[i] ?? 0);
            foreach (int lane in order) rank.U8(lane);
            return rank.U8((int)type).U8((int)draw);
        }

        /// <summary>The table's jackpot: prt 101 at the WHR table, else prt 89 sub 7.</summary>
        static Msg JackpotMsg(Table table)
        {
            if (table.Type == WHR_TABLE) return new Msg(NetRecvdMainCmd.PRT_WHR_JP_MONEY).U64((ulong)table.Jackpot);
            return new Msg(NetRecvdMainCmd.PRT_PLAYER_GAMBLE_JP_MONEY).U8(SUB_JP_MONEY).U32((uint)table.Jackpot);
        }

        /// <summary>A normal round's racing mode and jackpot draw: as the typed line race set them for the player, else drawn (RandomRaces:
        /// three rounds in ten a special mode, one in two a draw of six numbers 1 to 6). The draw's type is how many numbers meet the
        /// finishing order place by place, as the settle marks them: five or more the jackpot, three or four the three-star prize.</summary>
        void DrawRace(Round round, Player p)
        {
            var set = p.NextRace;
            p.NextRace = null;
            round.Mode = set?.Mode ?? (RandomRaces && Random.Next(10) < 3 ? (GambleData.RacingType)Random.Next(1, 4) : GambleData.RacingType.Normal);
            LotteryType draw = set?.Draw ?? (RandomRaces && Random.Next(2) == 0 ? LotteryType.Bingo_None : LotteryType.None);
            if (draw == LotteryType.None) return;
            // A draw set meets the order at that many places drawn (five, three, none) and misses it at the others.
            int meet = set == null ? -1 : draw == LotteryType.Bingo_five ? 5 : draw == LotteryType.Bingo_Three ? 3 : 0;
            List<int> places = Enumerable.Range(0, 6).OrderBy(x => Random.Next()).ToList();
            for (int i = 0; i < 6; i++)
                round.Lottery[i] = meet < 0 ? Random.Next(1, 7) : places.IndexOf(i) < meet ? round.Order[i] : (round.Order[i] + Random.Next(0, 5)) % 6 + 1;
            int hits = Enumerable.Range(0, 6).Count(i => round.Lottery[i] == round.Order[i]);
            round.Draw = hits >= 5 ? LotteryType.Bingo_five : hits >= 3 ? LotteryType.Bingo_Three : LotteryType.Bingo_None;
        }

        /// <summary>What a round pays: its winning bets and, to a player with bets, a three-star draw's prize or a five-star draw's jackpot.</summary>
        long Winnings(Table table, Round round)
        {
            long won = round.Payout(round.Bets, round.Stake);
            if (round.Bets.Count == 0) return won;
            if (round.Draw == LotteryType.Bingo_Three) won += (long)round.Stake * THREE_STAR_STAKES;
            if (round.Draw != LotteryType.Bingo_five) return won;
            round.JackpotWon = table.Jackpot;
            table.Jackpot = GameServer.Table.JACKPOT_START;
            return won + round.JackpotWon;
        }

        /// <summary>The typed line race GID MODE [DRAW]: MODE a GambleData.RacingType name, DRAW a LotteryType name (None if left out).</summary>
        public static bool TryRace(string[] w, out GambleData.RacingType mode, out LotteryType draw)
        {
            draw = LotteryType.None;
            return Enum.TryParse(w.ElementAtOrDefault(2), true, out mode) && (w.Length == 3 || w.Length == 4 && Enum.TryParse(w[3], true, out draw));
        }

        /// <summary>Sets the player's next normal round's mode and jackpot draw (the typed line race).</summary>
        public void SetNextRace(Player p, GambleData.RacingType mode, LotteryType draw)
        {
            lock (this) p.NextRace = (mode, draw);
        }

        /// <summary>Race data (RacingData, prts 98 ×2 and 99): 20 steps of each lane's distance to the pack, then the finish;
        /// the winner ends farthest ahead.</summary>
        void SendRaceData(Session s, int[] order)
        {
            var finish = new int[7];
            for (int place = 0; place < 6; place++) finish[order[place]] = 60 - place * 11;
            for (int block = 1; block <= 2; block++)
            {
                var data = new Msg(NetRecvdMainCmd.PRT_RACING_PROCESS_DATAS).U8(block);
                for (int step = 0; step < 10; step++)
                    for (int lane = 1; lane <= 6; lane++) data.U8(Random.Next(10, 50));
                s.Send(data);
            }
            var final = new Msg(NetRecvdMainCmd.PRT_RACING_END_DATAS);
            for (int lane = 1; lane <= 6; lane++) final.U8(finish[lane]);
            s.Send(final);
        }

        /// <summary>cmd 52 (u8 bet) or 51 (u8 table, u8 bet): one bet of the stake, taken from the money -> request 32 (103 on WHR) and prt 91.</summary>
        void OnBet(Session s, int bet)
        {
            Seat seat;
            if (!Seats.TryGetValue(s, out seat) || seat.Round == null) return;
            Round round = seat.Round;
            Player p = s.Account.Player;
            if (round.State != 1 || round.Bets.Count >= GambleDefine.MAX_BET_QUNATITY || Round.KeyIndex(bet) < 0 || p.Money < round.Stake)
            {
                Server.Log("tcp {0}: bet {1} refused", s.NetId, bet);
                return;
            }
            p.Money -= round.Stake;
            round.Bets.Add(bet);
            seat.Table.Jackpot += round.Stake / 100;
            Progress(s, QUEST_BET);
            s.Send(BetMsg(seat.Table, round, round.Bets.Count - 1));
            s.Send(Money(p));
        }

        /// <summary>cmd 49: u8 type, u8 bet, i32 money, f64; BetMulit changes the stake while no bet stands -> request 30.</summary>
        void OnChangeStake(Session s, Req r)
        {
            int type = r.U8(); r.U8();
            int stake = r.I32();
            Seat seat;
            if (type != (int)ProtoGamePacketType.BetMulit || !Seats.TryGetValue(s, out seat) || stake < seat.Table.MinStake) return;
            if (seat.Round != null && seat.Round.State == 1)
            {
                if (seat.Round.Bets.Count > 0) return;
                seat.Round.Stake = stake;
            }
            seat.Stake = stake;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_BET_STATE, stake));
        }

        /// <summary>action 73: A = AutoBetState -> request 65 with the state the server keeps.</summary>
        void OnAutoBetState(Session s, int state, int b)
        {
            Player p = s.Account.Player;
            p.AutoBet = (AutoBetState)state;
            if (p.AutoBet != AutoBetState.OfflineAutoBet) StopOfflineBet(p);
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_AUTOBET_STATE, state));
        }

        /// <summary>The round's bets go on without the player: a round every OfflineRoundSeconds while the money lasts.</summary>
        void StartOfflineBet(Player p, Seat seat)
        {
            StopOfflineBet(p);
            var ob = new OfflineBet { Table = seat.Table, Stake = seat.Round.Stake, Bets = seat.Round.Bets.ToList() };
            if (ob.Bets.Count == 0) return;
            p.OfflineBet = ob;
            ob.Timer = new Timer(_ =>
            {
                lock (this)
                {
                    if (p.OfflineBet != ob) return;
                    long cost = (long)ob.Stake * ob.Bets.Count;
                    if (p.Money < cost) { StopOfflineBet(p); return; }
                    Round round = Draw(ob.Table);
                    DrawRace(round, p);
                    round.Stake = ob.Stake;
                    round.Bets.AddRange(ob.Bets);
                    round.Won = Winnings(ob.Table, round);
                    p.Money += round.Won - cost;
                    ob.Results.Add(round);
                    EarnExp(p, ob.Bets.Count);
                }
            }, null, OfflineRoundSeconds * 1000, OfflineRoundSeconds * 1000);
        }

        void StopOfflineBet(Player p)
        {
            if (p.OfflineBet == null) return;
            p.OfflineBet.Timer.Dispose();
            p.OfflineBet = null;
        }

        /// <summary>action 71 -> prt 115 (table, stake, bets, sessions, money won) and one prt 116 per round, the last marked.</summary>
        void OnAskOfflineBet(Session s, int a, int b)
        {
            OfflineBet ob = s.Account.Player.OfflineBet;
            if (ob == null) return;
            s.Send(new Msg(NetRecvdMainCmd.PRT_OFFLINE_BET_DATAS).U8(ob.Table.Type).U64((ulong)ob.Stake).U8(ob.Bets.Count)
                .U64((ulong)ob.Results.Count).I64(ob.Results.Sum(r => r.Won)));
            // ObRacingResultSample reads jpMode + 1 as a LotteryType (no draw: 255).
            for (int i = 0; i < ob.Results.Count; i++)
                s.Send(new Msg(NetRecvdMainCmd.PRT_OB_RACING_RESULT).U64((ulong)ob.Results[i].Session).U8((int)ob.Results[i].Mode)
                    .U8((int)ob.Results[i].Draw - 1).U64((ulong)ob.Results[i].Won).U8(i == ob.Results.Count - 1 ? 1 : 0));
        }
    }
}
