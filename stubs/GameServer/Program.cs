// Game server stand-in (the real server is not rebuilt): the console entry, ports and settings from the arguments.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        const string USAGE = "usage: GameServer --web PORT --tcp PORT [--tcp2 PORT] [--maintenance MESSAGE] [--min-version VERSION] [--account GID:PASSWORD]... [--free-coin ID:MONEY]...";

        public static int Main(string[] args)
        {
            int web = 0, tcp = 0, tcp2 = 0;
            string maintenance = null, minVersion = null;
            var accounts = new System.Collections.Generic.List<string>();
            var freeCoins = new System.Collections.Generic.List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--web": web = int.Parse(args[i + 1]); break;
                    case "--tcp": tcp = int.Parse(args[i + 1]); break;
                    case "--tcp2": tcp2 = int.Parse(args[i + 1]); break;
                    case "--maintenance": maintenance = args[i + 1]; break;
                    case "--min-version": minVersion = args[i + 1]; break;
                    case "--account": accounts.Add(args[i + 1]); break;
                    case "--free-coin": freeCoins.Add(args[i + 1]); break;
                    default: Console.Error.WriteLine(USAGE); return 2;
                }
            }
            if (web == 0 || tcp == 0 || args.Length % 2 != 0)
            {
                Console.Error.WriteLine(USAGE);
                return 2;
            }

            Server server = Server.Start(web, tcp, tcp2, maintenance, minVersion);
            foreach (string account in accounts)
            {
                int colon = account.IndexOf(':');
                server.Game.AddAccount(account.Substring(0, colon), account.Substring(colon + 1));
            }
            // A gift the free-coin link names (its p1), and the money it pays.
            foreach (string gift in freeCoins)
                server.Game.FreeCoins[uint.Parse(gift.Split(':')[0])] = long.Parse(gift.Split(':')[1]);
            Server.Log("game server stand-in: web http://127.0.0.1:{0}/ (patch host {1}{2}), tcp 127.0.0.1:{3}{4}",
                web, server.Web.Url, Web.PATCH_PATH, tcp, tcp2 != 0 ? " and " + tcp2 : string.Empty);

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    Server.Log(server.Game.Command(line));
            }) { IsBackground = true }.Start();
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
