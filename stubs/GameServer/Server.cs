// Game server stand-in (the real server is not rebuilt): starts and stops the web frontend and the TCP game server.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class Server
    {
        /// <summary>Where the stand-in logs each request; null for silence.</summary>
        public static TextWriter Output = Console.Out;

        readonly List<TcpServer> _tcp = new List<TcpServer>();

        public GameState Game { get; private set; }
        public Web Web { get; private set; }
        public int WebPort { get; private set; }
        public int TcpPort { get; private set; }
        /// <summary>Non-null: the frontend answers maintenance with this message.</summary>
        public string MaintenanceMessage { get; set; }
        /// <summary>Non-null: the lowest client version the frontend lets in.</summary>
        public string MinVersion { get; set; }

        public static Server Start(int webPort, int tcpPort, int tcp2Port = 0, string maintenance = null, string minVersion = null)
        {
            var server = new Server { Game = new GameState(), WebPort = webPort, TcpPort = tcpPort, MaintenanceMessage = maintenance, MinVersion = minVersion };
            try
            {
                server._tcp.Add(new TcpServer(tcpPort, server.Game));
                if (tcp2Port != 0)
                    server._tcp.Add(new TcpServer(tcp2Port, server.Game));
                server.Web = new Web(server, webPort);
            }
            catch
            {
                // A port in use: free the ones already taken.
                foreach (TcpServer tcp in server._tcp) tcp.Stop();
                throw;
            }
            return server;
        }

        /// <summary>Opens another TCP port on the same game (a second server to move players to).</summary>
        public void Listen(int port)
        {
            _tcp.Add(new TcpServer(port, Game));
        }

        public void Stop()
        {
            Web.Stop();
            foreach (TcpServer tcp in _tcp) tcp.Stop();
            lock (Game)
                foreach (Session s in Game.Sessions.ToArray()) s.Close();
        }

        public static void Log(string format, params object[] args)
        {
            TextWriter output = Output;
            if (output != null)
                lock (output) output.WriteLine(format, args);
        }
    }
}
