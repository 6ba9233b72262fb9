// The stand-in game server: command line.
//   dotnet run --project stubs/GameServer -- [--port N] [--protocol LSProtocol|Protobuf] [--world path]
//                                            [--http-port N] [--http-root folder] [--state path]
// The accounts' roles are kept in the state file (default: standin-gameserver-<port>.json in the
// temp folder), so a restarted server still knows them and the roles left in the world.
// The HTTP side (default port 7080, folder www/) serves the updater's and the activities' files.
// Lines typed on its console run as GM text on every connected client ("push <name>", "drop").
using System;
using System.IO;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 7000;
            GameProtocolType protocol = GameProtocolType.LSProtocol;
            string world = null;
            int httpPort = 7080;
            string httpRoot = null;
            string state = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--protocol": protocol = (GameProtocolType)Enum.Parse(typeof(GameProtocolType), args[i + 1]); break;
                    case "--world": world = args[i + 1]; break;
                    case "--http-port": httpPort = int.Parse(args[i + 1]); break;
                    case "--http-root": httpRoot = args[i + 1]; break;
                    case "--state": state = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("usage: GameServer [--port N] [--protocol LSProtocol|Protobuf] [--world path] [--http-port N] [--http-root folder] [--state path]");
                        return 2;
                }
            }
            Server server = new Server(port, protocol, world);
            server.StatePath = state ?? Path.Combine(Path.GetTempPath(), "standin-gameserver-" + port + ".json");
            server.Start();
            new HttpSide(httpPort, httpRoot).Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                    server.RunGm(line);
            }
            // No console (started in the background): serve until killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
