// Starts the showroom as the phone app would: `dotnet run --project start -- '<json>' [--platform
// Android|WebGL|Editor] [--data FOLDER]`, then reads input lines from standard input. Without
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
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--platform")
                {
                    platform = args[i + 1];
                }
                else if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
            }

            StandInServer server = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_SERVER")))
            {
                server = StandInServer.Start(0);
                Environment.SetEnvironmentVariable("WWW_SERVER", server.Url);
            }
            Showroom.Launch(json, platform, Path.GetFullPath(data));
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
