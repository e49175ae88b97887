// Game server stand-in (the real server is not rebuilt): the tutorial's flag (request 51) and its demo race.
using System.Linq;
using Game.Gamble;
using Game.Net.NetCmd;
using Game.Play.Teaching;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>Request 51: false for a new account until action 67.</summary>
        public bool TeachingDone;
    }

    public partial class GameState
    {
        /// <summary>On, a new account has not done the tutorial; off, every account counts as having done it (the lobby straight after log-in).</summary>
        public bool TeachNewAccounts = true;

        void RegisterTeaching()
        {
            Actions[NetSendSubCmd.ACT_TYPE_START_TEACHING] = OnStartTeaching;
            // Done: the player's money goes out too, in place of the demo race's.
            Actions[NetSendSubCmd.ACT_TYPE_TEACHING_DONE] = (s, a, b) => { s.Account.Player.TeachingDone = true; EnterTeaching(s); s.Send(Money(s.Account.Player)); };
        }

        /// <summary>At log-in and after action 67: request 51, A = 1 done, 0 not.</summary>
        void EnterTeaching(Session s)
        {
            Player p = s.Account.Player;
            p.TeachingDone |= !TeachNewAccounts;
            s.Send(Require(NetRecvdSubCmd.REQ_TYPE_TEACHING_IS_DONE, p.TeachingDone ? PlayerTeachingDefine.TEACHING_IS_DONE_TRUE : PlayerTeachingDefine.TEACHING_IS_DONE_FALSE));
        }

        /// <summary>action 66: the demo race's data (prts 98, 99 and 88 sub 6). Lanes 1 and 2 come first and second, as the tutorial's
        /// bets on "1" and "1|2" are told to win; the rest is drawn. Nothing is staked or paid.</summary>
        void OnStartTeaching(Session s, int a, int b)
        {
            int[] order = new[] { 1, 2 }.Concat(Enumerable.Range(3, 4).OrderBy(x => Random.Next())).ToArray();
            SendRaceData(s, order);
            s.Send(OrderMsg(order, GambleData.RacingType.Normal));
            Server.Log("tcp {0}: teaching race {1}", s.NetId, string.Join("", order));
        }
    }
}
