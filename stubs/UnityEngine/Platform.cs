// Stand-in for Unity's platform services: Time, Input (touches, keys, location service),
// Application, Screen, SystemInfo, Debug, Resources and the Android Java bridge
// (AndroidJavaClass/AndroidJavaObject). Values the device would report are set by the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static int s_FrameCount;
        internal static double s_Time;
        internal static double s_Unscaled;

        public static float timeScale = 1f;
        public static float deltaTime { get { return Host.FrameStep * timeScale; } }
        /// <summary>
        /// This is the stored s_Unscaled value, which changes only when something writes it,
        /// whereas Unity reads a real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }

        internal static void Reset()
        {
            s_FrameCount = 0;
            s_Time = 0;
            s_Unscaled = 0;
            timeScale = 1f;
        }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public enum LocationServiceStatus
    {
        Stopped = 0,
        Initializing = 1,
        Running = 2,
        Failed = 3
    }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    public class LocationService
    {
        // Host side: what the device reports.
        public bool isEnabledByUser { get; set; } = true;
        public LocationServiceStatus StatusAfterStart { get; set; } = LocationServiceStatus.Running;
        public float Latitude { get; set; } = 39.9042f;
        public float Longitude { get; set; } = 116.4074f;

        private LocationServiceStatus m_Status = LocationServiceStatus.Stopped;
        private double m_StartedAt;
        private LocationInfo m_Last;

        public LocationServiceStatus status
        {
            get
            {
                // Initializing turns into StatusAfterStart once Time.s_Time is at least one second
                // past Start (with a 1e-5 tolerance), whereas Unity's status follows the device.
                // Reading status or lastData performs this switch, and a Running result also
                // captures the Latitude/Longitude pair as lastData at that moment.
                if (m_Status == LocationServiceStatus.Initializing && StatusAfterStart != LocationServiceStatus.Initializing
                    && Time.s_Time - m_StartedAt >= 1f - 1e-5)
                {
                    m_Status = StatusAfterStart;
                    if (m_Status == LocationServiceStatus.Running)
                    {
                        m_Last = new LocationInfo { latitude = Latitude, longitude = Longitude };
                    }
                }
                return m_Status;
            }
        }

        public LocationInfo lastData
        {
            get { return status == LocationServiceStatus.Running ? m_Last : default(LocationInfo); }
        }

        public void Start() { Start(10f, 10f); }
        public void Start(float desiredAccuracyInMeters) { Start(desiredAccuracyInMeters, 10f); }

        /// <summary>
        /// Both accuracy arguments are ignored here, while Unity passes them on to the device's
        /// location provider.
        /// </summary>
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            if (!isEnabledByUser)
            {
                m_Status = LocationServiceStatus.Failed;
                return;
            }
            if (m_Status == LocationServiceStatus.Running || m_Status == LocationServiceStatus.Initializing) return;
            m_Status = LocationServiceStatus.Initializing;
            m_StartedAt = Time.s_Time;
        }
    }

    public static class Input
    {
        private static Touch[] s_Touches = new Touch[0];
        private static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        public static LocationService location { get; set; } = new LocationService();
        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        public static void SetTouches(params Touch[] touches) { s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0]; }
        public static void PressKey(KeyCode key) { s_Pending.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        internal static void BeginFrame()
        {
            s_Down = new HashSet<KeyCode>(s_Pending);
            s_Pending.Clear();
        }

        internal static void Reset()
        {
            s_Touches = new Touch[0];
            s_Pending.Clear();
            s_Down = new HashSet<KeyCode>();
            location = new LocationService();
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum UserAuthorization
    {
        WebCam = 1
    }

    public static class Application
    {
        private static string s_Persistent;

        public static RuntimePlatform platform { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static string dataPath { get; set; }
        public static string streamingAssetsPath { get; set; }
        public static bool userAuthorizationGranted { get; set; }

        static Application() { Reset(); }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(s_Persistent);
                return s_Persistent;
            }
            set { s_Persistent = value; }
        }

        /// <summary>
        /// The URL is only written to Host.Output, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Host.Output("OpenURL: " + url); }

        /// <summary>
        /// The process keeps running and only Host.QuitRequested is set, while Unity shuts the
        /// player down.
        /// </summary>
        public static void Quit()
        {
            Host.Output("Quit");
            Host.QuitRequested = true;
        }

        /// <summary>
        /// No prompt appears, unlike Unity on platforms that ask the user. The operation is already
        /// complete when it is returned, and HasUserAuthorization simply reports
        /// userAuthorizationGranted for every mode.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        public static bool HasUserAuthorization(UserAuthorization mode) { return userAuthorizationGranted; }

        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            string baseDir = Path.Combine(Path.GetTempPath(), "unity-standin");
            s_Persistent = Path.Combine(baseDir, "persistent");
            dataPath = Path.Combine(baseDir, "Data");
            streamingAssetsPath = Path.Combine(dataPath, "StreamingAssets");
            userAuthorizationGranted = true;
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        AutoRotation = 5
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }

        static Screen() { Reset(); }

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            orientation = ScreenOrientation.LandscapeLeft;
            autorotateToLandscapeLeft = true;
            autorotateToLandscapeRight = true;
            autorotateToPortrait = true;
            autorotateToPortraitUpsideDown = true;
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get; set; }

        static SystemInfo() { Reset(); }

        internal static void Reset()
        {
            operatingSystem = "Android OS 10 / API-29 (QKQ1.190910.002)";
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Output(Text(message)); }
        public static void LogError(object message) { Host.Output("Error: " + Text(message)); }
        public static void LogException(Exception e) { Host.Output("Exception: " + e); }

        private static string Text(object message)
        {
            if (message == null) return "Null";
            if (message is Object o && !Object.IsAlive(o)) return "null";
            return message.ToString();
        }
    }

    public static class Resources
    {
        // No resources are bundled: LoadAll finds none.
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

        /// <summary>
        /// Nothing is unloaded here and the operation is already complete when it is returned,
        /// whereas in Unity it frees unreferenced assets and finishes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public class AndroidJavaObject
    {
        internal readonly string m_ClassName;

        /// <summary>
        /// The constructor arguments are ignored and no Java object exists behind this instance,
        /// while Unity constructs the object through JNI.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        /// <summary>
        /// Java is never reached here, unlike Unity, which invokes the method through JNI. Only
        /// finish on an "android.app.Activity" object has an effect, writing output and setting
        /// Host.QuitRequested.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            if (m_ClassName == "android.app.Activity" && methodName == "finish")
            {
                Host.Output("Activity finished");
                Host.QuitRequested = true;
            }
        }

        public T Call<T>(string methodName, params object[] args) { return Default<T>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(methodName); }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            }
            return Default<T>(fieldName);
        }

        // Other Java calls yield neutral values: strings are empty, objects are plain Java objects.
        private static T Default<T>(string member)
        {
            if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
