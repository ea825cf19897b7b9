// Stand-in for the game server: `dotnet run --project stubs/GameServer [-- PORT]` serves the client
// on 127.0.0.1 (TCP, and UDP on the same port for battle) and reads console commands from stdin.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public const int DefaultPort = 9527;

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: GameServer [PORT]");
                return 2;
            }
            var server = Server.Start(port);
            Console.WriteLine("game server on 127.0.0.1:{0} (tcp, udp); commands: send toc_NAME {{json}} | json {{...}}", server.Port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string result = server.Push(line);
                if (result.Length > 0) Console.WriteLine(result);
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
