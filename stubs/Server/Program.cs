// Runs the stand-in for the media content server, the vendor's dealer service and its log service
// on http://127.0.0.1:<port> until the process is killed. Port: args[0], else SERVER_PORT, else 5080.
using System;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string text = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SERVER_PORT");
            int port;
            if (string.IsNullOrEmpty(text))
            {
                port = 5080;
            }
            else if (!int.TryParse(text, out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("bad port: " + text);
                Environment.Exit(2);
                return;
            }
            StandInServer server = StandInServer.Start(port);
            server.Verbose = true;
            Console.WriteLine("stand-in server on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
