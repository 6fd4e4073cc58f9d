/*
 * Drives the app under test through Showroom.Launch and Showroom.Do script lines, against one
 * StandInServer that is created the first time Server is read and shared by every test. Launch
 * notes how many records the server's log already holds, so Logs returns only the records made
 * since that launch; it also clears Output and routes Host.Output into it. Find, Node, Text and
 * Shown read the scene by object path, and Ui adds checks for the main menu and the log. All of
 * this state is static, which is why the assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start as a user would, against one stand-in server, with a fresh data folder a test.
/// </summary>
public static class Run
{
    /// <summary>
    /// Default launch JSON; its carid 1001 matches the "1001Prefab" scene objects and the carid the
    /// tests expect in every log record.
    /// </summary>
    public const string Car1 = "{\"appid\":\"demo\",\"carid\":\"1001\"}";
    public static readonly List<string> Output = new List<string>();
    static StandInServer server;
    static int logsBefore;

    public static StandInServer Server
    {
        get
        {
            if (server == null)
            {
                // Launch reads Server before calling Showroom.Launch, so WWW_SERVER already holds
                // this server's URL when the app starts.
                server = StandInServer.Start(0);
                Environment.SetEnvironmentVariable("WWW_SERVER", server.Url);
            }
            return server;
        }
    }

    public static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "showroom-test-" + Guid.NewGuid().ToString("N"));
    }

    public static void Launch(string json, string data = null, string platform = "Android", NetworkReachability network = NetworkReachability.ReachableViaLocalAreaNetwork)
    {
        // Snapshot taken before the launch, so records from earlier tests are skipped by Logs.
        logsBefore = Server.Logs.Count;
        Output.Clear();
        Host.Output = Output.Add;
        // A null data folder gets a fresh temp path, so each launch is a first run unless a test
        // passes a folder to reuse.
        Showroom.Launch(json, platform, data ?? NewData(), network);
    }

    /// <summary>
    /// A first run up to the car on show: the download is allowed when asked.
    /// </summary>
    public static void ShowCar(string json = Car1, string data = null, string platform = "Android")
    {
        Launch(json, data, platform);
        Do("wait 1", "click Canvas_SDK/WindowAlert/BtnRetry", "wait 4");
    }

    /// <summary>
    /// The log service's records since this run's launch.
    /// </summary>
    public static List<Dictionary<string, string>> Logs()
    {
        List<Dictionary<string, string>> logs = Server.Logs;
        // With 12 records held before launch and 15 now, this returns the 3 records at indexes 12
        // to 14.
        return logs.GetRange(logsBefore, logs.Count - logsBefore);
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Showroom.Do(line);
        }
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    /// <summary>
    /// The object at path, shown or not.
    /// </summary>
    public static Transform Node(string path)
    {
        int slash = path.IndexOf('/');
        // The path must contain a slash. The root is found with GameObject.Find, which sees only
        // active objects; the rest is found with Transform.Find, which also reaches inactive
        // children. For example, "MainCanvas/windowShare/ShareFrame" splits into "MainCanvas" and
        // "windowShare/ShareFrame".
        return GameObject.Find(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1));
    }

    public static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    public static bool Shown(string path)
    {
        // False both for a missing object and for an inactive one.
        return GameObject.Find(path) != null;
    }
}

public static class Ui
{
    public const string Menu = "MainCanvas/mainMenu/";

    public static bool Selected(string path)
    {
        return GameObject.Find(path).transform.Find("Select").gameObject.activeSelf;
    }

    public static bool Open(string path)
    {
        // Unity's Vector3 equality is approximate, so a window still scaling in reads as not open.
        return GameObject.Find(path).transform.localScale == Vector3.one;
    }

    public static bool Logged(string key, string value)
    {
        return Run.Logs().Exists(log => log.ContainsKey(key) && log[key] == value);
    }
}
