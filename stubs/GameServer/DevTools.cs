// Game server stand-in (the real server is not rebuilt): the developer console's string commands (cmd 1).
using System;
using Game.Net.NetCmd;

namespace GameServer
{
    public partial class GameState
    {
        void RegisterDevTools()
        {
            Handlers[NetSendCmd.CMD_STRCMD] = OnStringCommand;
        }

        /// <summary>cmd 1: str "WORD ARGS". "money N" sets the player's money and answers prt 91; anything else is logged only.</summary>
        void OnStringCommand(Session s, Req r)
        {
            string line = r.Text(r.Str()).Trim();
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            long money;
            Server.Log("tcp {0}: command '{1}'", s.NetId, line);
            if (words.Length == 2 && words[0] == "money" && long.TryParse(words[1], out money) && s.Account != null && s.Account.Player != null)
            {
                s.Account.Player.Money = money;
                s.Send(Money(s.Account.Player));
            }
        }
    }
}
