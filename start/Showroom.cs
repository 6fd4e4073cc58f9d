// The host's side of a run: settings, the scenes, the phone app's SetID call, the frame loop and
// the user's input, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static class Showroom
    {
        static Touch[] fingers = new Touch[0];

        /// <summary>
        /// Sets the platform ("Android", "WebGL" or "Editor") and the data folder, builds the start
        /// scene and hands the JSON to CarSelect.SetID, as the phone app does; in the editor, which
        /// has no phone app, the IDs are CarSelect's Inspector values instead. The stand-in server
        /// must be reachable through WWW_SERVER.
        /// </summary>
        public static void Launch(string json, string platform, string dataPath, NetworkReachability network)
        {
            Host.Reset();
            Application.internetReachability = network;
            bool editor = platform == "Editor";
            SetID ids = editor ? new JsonToObj(json, "setid").setid : null;
            Scenes.TestCarID = ids != null && ids.carid != null ? ids.carid : string.Empty;
            Scenes.TestMediaID = ids != null && ids.appid != null ? ids.appid : string.Empty;
            fingers = new Touch[0];
            Application.platform = platform == "WebGL" ? RuntimePlatform.WebGLPlayer
                : platform == "Editor" ? RuntimePlatform.OSXEditor : RuntimePlatform.Android;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
            Host.Frame();
            Host.Frame();
            if (!editor)
            {
                CarSelect.Instance.SetID(json);
            }
            Host.Frame();
        }

        /// <summary>
        /// Runs one input line: click PATH, type PATH TEXT, pick PATH N, touch [X,Y:DX,DY ...],
        /// key NAME, wait SECONDS, show PATH, network on|off, location on [LON,LAT]|off|fail|timeout,
        /// quit. Returns false on quit.
        /// </summary>
        public static bool Do(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            string arg = words.Length > 1 ? words[1] : string.Empty;
            // click and show take the rest of the line, as a path may hold a space.
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "click":
                    Click(rest);
                    break;
                case "type":
                    Find(arg).GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty;
                    Host.Frame();
                    break;
                case "pick":
                    Click(arg);
                    Click(arg + "/Dropdown List/Item " + words[2]);
                    break;
                case "touch":
                    Touch(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                    Host.Frame();
                    break;
                case "wait":
                    Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Host.Output(Show(rest));
                    break;
                case "network":
                    Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "location":
                    Location(arg, words.Length > 2 ? words[2] : null);
                    break;
                case "quit":
                    return false;
                default:
                    Host.Output("unknown command: " + words[0]);
                    break;
            }
            return !Host.QuitRequested;
        }

        /// <summary>
        /// What the device's location service reports from now on: running at LON,LAT, not enabled
        /// by the user, failed, or still initializing.
        /// </summary>
        static void Location(string state, string position)
        {
            LocationService location = new LocationService();
            location.isEnabledByUser = state != "off";
            location.StatusAfterStart = state == "fail" ? LocationServiceStatus.Failed
                : state == "timeout" ? LocationServiceStatus.Initializing : LocationServiceStatus.Running;
            if (position != null)
            {
                Vector2 point = Point(position);
                location.Longitude = point.x;
                location.Latitude = point.y;
            }
            Input.location = location;
        }

        static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                throw new ArgumentException("nothing active at " + path);
            }
            return go;
        }

        static void Click(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                // Dropdown items are named "Item <index>: <text>".
                Transform list = path.Contains("/Item ") ? GameObject.Find(path.Substring(0, path.LastIndexOf('/'))).transform : null;
                string prefix = path.Substring(path.LastIndexOf('/') + 1) + ":";
                for (int i = 0; list != null && i < list.childCount; i++)
                {
                    if (list.GetChild(i).name.StartsWith(prefix))
                    {
                        go = list.GetChild(i).gameObject;
                    }
                }
            }
            if (go == null || !Host.Click(go))
            {
                Host.Output("nothing to click at " + path);
            }
            Host.Frame();
        }

        /// <summary>
        /// Each word X,Y or X,Y:DX,DY is a finger on the screen, moved by DX,DY this frame; a
        /// finger not down before begins. "touch" alone lifts every finger. While the placing
        /// prompt shows, a one-finger tap places the car: that is the AR host's part.
        /// </summary>
        static void Touch(string[] words)
        {
            Touch[] touches = new Touch[words.Length - 1];
            for (int i = 0; i < touches.Length; i++)
            {
                string[] parts = words[i + 1].Split(':');
                Touch touch = new Touch();
                touch.fingerId = i;
                touch.position = Point(parts[0]);
                touch.deltaPosition = parts.Length > 1 ? Point(parts[1]) : Vector2.zero;
                touch.phase = i >= fingers.Length ? TouchPhase.Began : touch.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                touches[i] = touch;
            }
            if (touches.Length == 0)
            {
                for (int i = 0; i < fingers.Length; i++)
                {
                    fingers[i].phase = TouchPhase.Ended;
                    fingers[i].deltaPosition = Vector2.zero;
                }
                Input.SetTouches(fingers);
                Host.Frame();
            }
            GameObject prompt = GameObject.Find("resetcarText");
            if (touches.Length == 1 && touches[0].phase == TouchPhase.Began && prompt != null && prompt.GetComponent<Text>().text != string.Empty)
            {
                GameObject.FindObjectOfType<ARreset>().AfterReset();
            }
            fingers = touches;
            Input.SetTouches(touches);
            Host.Frame();
        }

        static Vector2 Point(string text)
        {
            string[] xy = text.Split(',');
            return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// One line for the object at path and one for each child and grandchild: active state and
        /// what it shows.
        /// </summary>
        public static string Show(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                return path + ": not shown";
            }
            StringBuilder text = new StringBuilder(Describe(go));
            foreach (Transform child in go.transform)
            {
                text.Append("\n  ").Append(Describe(child.gameObject));
                foreach (Transform grandchild in child)
                {
                    text.Append("\n    ").Append(Describe(grandchild.gameObject));
                }
            }
            return text.ToString();
        }

        static string Describe(GameObject go)
        {
            List<string> parts = new List<string> { go.name + (go.activeInHierarchy ? "" : " (hidden)") };
            Text label = go.GetComponent<Text>();
            if (label != null)
            {
                parts.Add("text=\"" + label.text + "\"");
            }
            InputField input = go.GetComponent<InputField>();
            if (input != null)
            {
                parts.Add("input=\"" + input.text + "\"");
            }
            Dropdown dropdown = go.GetComponent<Dropdown>();
            if (dropdown != null)
            {
                List<string> options = new List<string>();
                foreach (Dropdown.OptionData option in dropdown.options)
                {
                    options.Add(option.text);
                }
                parts.Add("value=" + dropdown.value + " options=[" + string.Join("|", options) + "]");
            }
            Image image = go.GetComponent<Image>();
            if (image != null && image.fillAmount < 1)
            {
                parts.Add("fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            }
            Canvas canvas = go.GetComponent<Canvas>();
            if (canvas != null)
            {
                parts.Add("canvas " + (canvas.enabled ? "on" : "off"));
            }
            if (go.transform.localScale == Vector3.zero)
            {
                parts.Add("scale 0");
            }
            return string.Join(" ", parts);
        }
    }
}
