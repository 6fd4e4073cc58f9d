// Stand-in for Unity's UnityEngine.SceneManagement: SceneManager builds the scenes the host
// registered (Host.RegisterScene) at the start of the next frame, and unloads them by destroying
// their objects; Scene describes one loaded scene.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public string name { get { return m_Data != null ? m_Data.Name : null; } }
        public bool isLoaded { get { return m_Data != null && m_Data.Loaded; } }
        public int handle { get { return m_Data != null ? m_Data.Handle : 0; } }
        public int buildIndex { get { return -1; } }
        public string path { get { return m_Data != null ? "Assets/Scenes/" + m_Data.Name + ".unity" : null; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public bool IsValid() { return m_Data != null; }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject g in Runtime.LiveGameObjects())
            {
                if (g.transform.parent == null && g.m_Scene == m_Data && m_Data != null) roots.Add(g);
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
        public override bool Equals(object o) { return o is Scene s && s.m_Data == m_Data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount { get { return Runtime.s_Scenes.Count; } }

        public static Scene GetActiveScene() { return new Scene(Runtime.ActiveScene); }
        public static Scene GetSceneAt(int index) { return new Scene(Runtime.s_Scenes[index]); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Runtime.s_Active = scene.m_Data;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in Runtime.s_Scenes)
            {
                if (s.Loaded && s.Name == name) return new Scene(s);
            }
            return new Scene(null);
        }

        public static void LoadScene(string sceneName) { Runtime.RequestLoad(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Runtime.RequestLoad(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Runtime.RequestLoad(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Runtime.RequestLoad(sceneName, mode); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Runtime.RequestUnload(GetSceneByName(sceneName).m_Data); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Runtime.RequestUnload(scene.m_Data); }

        internal static void RaiseLoaded(SceneData s, LoadSceneMode mode)
        {
            UnityAction<Scene, LoadSceneMode> h = sceneLoaded;
            if (h != null) Runtime.SafeCall(() => h(new Scene(s), mode));
        }

        internal static void RaiseUnloaded(SceneData s)
        {
            UnityAction<Scene> h = sceneUnloaded;
            if (h != null) Runtime.SafeCall(() => h(new Scene(s)));
        }
    }
}
