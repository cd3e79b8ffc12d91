// Game server stand-in (not the real server): a console program that listens on 127.0.0.1,
// reads the client's CSPKG frames with the client's own cspkg, msg and TConndUtil classes and
// answers each request from one player's state kept in memory.
// Usage: dotnet run --project stubs/GameServer -- 127.0.0.1 PORT
using System;
using System.Net;

namespace GameServer
{

    public static class Program
    {
        public static int Main(string[] args)
        {
            string host = args.Length > 0 ? args[0] : "127.0.0.1";
            int port = args.Length > 1 ? int.Parse(args[1]) : 65010;
            // The player's home and its rules come from the client's own data files.
            LogicalData.LoadAllData();
            GameServerHost server = new GameServerHost(IPAddress.Parse(host), port);
            server.Start();
            Console.WriteLine("Game server stand-in listening on {0}:{1}", host, server.Port);
            server.Run();
            return 0;
        }
    }
}
