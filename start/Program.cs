// Starts the showroom as the phone app would: `dotnet run --project start -- '<json>' [--platform
// Android|WebGL|Editor] [--data FOLDER] [--offline]`, then reads input lines from standard input. Without
// WWW_SERVER set, it starts the stand-in server itself and points WWW at it.
using System;
using System.IO;
using UnityEngine;
using StandIn;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string json = args.Length > 0 ? args[0] : string.Empty;
            string platform = "Android";
            string data = Path.Combine(Path.GetTempPath(), "showroom-data");
            NetworkReachability network = NetworkReachability.ReachableViaLocalAreaNetwork;
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--platform" && i + 1 < args.Length)
                {
                    platform = args[++i];
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else if (args[i] == "--offline")
                {
                    network = NetworkReachability.NotReachable;
                }
            }

            StandInServer server = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_SERVER")))
            {
                server = StandInServer.Start(0);
                Environment.SetEnvironmentVariable("WWW_SERVER", server.Url);
            }
            try
            {
                Showroom.Launch(json, platform, Path.GetFullPath(data), network);
            }
            catch (Exception e)
            {
                // As in the player, a script's exception is logged and the frames go on.
                Console.WriteLine("error: " + e.Message);
            }
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Showroom.Do(line))
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            if (server != null)
            {
                server.Dispose();
            }
            return 0;
        }
    }
}
