// Game server stand-in (the real server is not rebuilt): Happy Horse Racing (table type 10), a race the player starts once
// the free bets of its mode are placed; the race, its payout and the settle are the normal round's.
using System.Linq;
using Game.Gamble;
using Game.Net.NetCmd;
using Game.Table.Define;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>Free bets by HHR mode: [0] normal, [2] double odds (1 unused).</summary>
        public int[] HhrFreeBets = { 3, 0, 1 };
        public int HhrMode;
        /// <summary>The consolation paid for a race that won nothing, told (request 39) at the next start.</summary>
        public long HhrConsolation;
    }

    public partial class GameState
    {
        const int HHR_DOUBLE_ODDS = 2;

        void RegisterHhr()
        {
            // hr_table row 10's minimum stake.
            Tables[TableTypeDefine.MERRY] = new Table { Type = TableTypeDefine.MERRY, MinStake = 100 };
            Actions[NetSendSubCmd.ACT_TYPE_TYR_TO_START_HHR_GAMBLE] = (s, a, b) => StartHhr(s);
            Handlers[NetSendCmd.CMD_PLAYER_HHR_ADD_BET] = (s, r) => OnHhrBet(s, r.U8());
            Actions[NetSendSubCmd.ACT_TYPE_HHR_CHANGE_RACING_MODE] = OnHhrMode;
            Actions[NetSendSubCmd.ACT_TYPE_TYR_TO_START_HHR_RACING] = OnHhrStartRacing;
        }

        Seat HhrSeat(Session s)
        {
            Seat seat;
            return Seats.TryGetValue(s, out seat) && seat.Table.Type == TableTypeDefine.MERRY ? seat : null;
        }

        /// <summary>action 52: a new round -> request 30 stake, prt 85 odds, prt 88 the order and the race data (the racing panel
        /// preloads on them; the start tells the mode), request 35 free bets, request 39 a consolation due, prt 83 sub 2.</summary>
        void StartHhr(Session s)
        {
            Seat seat = HhrSeat(s);
            if (seat == null || WaitForRaceInProgress(s, seat)) return;
            Player p = s.Account.Player;
            RacedExp(s, seat);
            Round round = seat.Round = Draw(seat.Table);
            round.Stake = seat.Stake;
            round.State = 1;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_BET_STATE, round.Stake));
            s.Send(OddsMsg(round));
            s.Send(OrderMsg(round.Order, GambleData.RacingType.Normal));
            SendRaceData(s, round.Order);
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_HHR_LAST_BET_QUANTITY, p.HhrFreeBets[p.HhrMode]));
            if (p.HhrConsolation > 0) s.Send(Require(NetRecvdSubCmd.REQ_TYPE_HHR_CONSOLATION_PRIZE, (int)p.HhrConsolation));
            p.HhrConsolation = 0;
            s.Send(Money(p));
            s.Send(new Msg(NetRecvdMainCmd.PRT_PLAYER_GAMBLE).U8(SUB_CAN_START));
        }

        /// <summary>cmd 54 (u8 bet): one free bet of the mode at the stake, no money taken -> request 32 and request 35.</summary>
        void OnHhrBet(Session s, int bet)
        {
            Seat seat = HhrSeat(s);
            Player p = s.Account.Player;
            if (seat == null || seat.Round == null || seat.Round.State != 1 || p.HhrFreeBets[p.HhrMode] == 0 || Round.KeyIndex(bet) < 0)
            {
                Server.Log("tcp {0}: HHR bet {1} refused", s.NetId, bet);
                return;
            }
            p.HhrFreeBets[p.HhrMode]--;
            seat.Round.Bets.Add(bet);
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_BET_DATA, seat.Round.Stake, bet));
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_HHR_LAST_BET_QUANTITY, p.HhrFreeBets[p.HhrMode]));
        }

        /// <summary>action 54: A = 0 normal or 2 double odds; the round's bets go back to the old mode's free bets -> request 35.</summary>
        void OnHhrMode(Session s, int mode, int b)
        {
            Seat seat = HhrSeat(s);
            Player p = s.Account.Player;
            if (seat == null || seat.Round == null || seat.Round.State != 1 || (mode != 0 && mode != HHR_DOUBLE_ODDS)) return;
            p.HhrFreeBets[p.HhrMode] += seat.Round.Bets.Count;
            seat.Round.Bets.Clear();
            p.HhrMode = mode;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_HHR_LAST_BET_QUANTITY, p.HhrFreeBets[mode]));
        }

        /// <summary>action 53: with every free bet of the mode placed, the round's race and payout (double in double odds; a race that wins
        /// nothing pays a stake as consolation), then request 36 -> the racing scene; else request 37.</summary>
        void OnHhrStartRacing(Session s, int a, int b)
        {
            Seat seat = HhrSeat(s);
            Player p = s.Account.Player;
            Round round = seat?.Round;
            if (round == null || round.State != 1 || round.Bets.Count == 0 || p.HhrFreeBets[p.HhrMode] > 0)
            {
                s.Send(Require(NetRecvdSubCmd.REQ_TYPE_HHR_SHOW_CAN_NOT_START_MSG, 0));
                return;
            }
            round.Mode = p.HhrMode == HHR_DOUBLE_ODDS ? GambleData.RacingType.DoubleOdds : GambleData.RacingType.Normal;
            s.Send(OrderMsg(round.Order, round.Mode));
            RedCountdown(s, seat);
            if (round.Won == 0)
            {
                p.HhrConsolation = round.Stake;
                p.Money += p.HhrConsolation;
            }
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_HHR_START_RACING, 0));
        }
    }
}
