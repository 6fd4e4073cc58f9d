// Stand-in for Unity's UnityEngine.SceneManagement: SceneManager builds the scenes the host
// registered (Host.RegisterScene) at the start of the next frame, and unloads them by destroying
// their objects; Scene describes one loaded scene.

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

        public bool isLoaded { get { return m_Data != null && m_Data.Loaded; } }
        public int handle { get { return m_Data != null ? m_Data.Handle : 0; } }

        public override bool Equals(object o) { return o is Scene s && s.m_Data == m_Data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in Runtime.s_Scenes)
            {
                if (s.Loaded && s.Name == name) return new Scene(s);
            }
            return new Scene(null);
        }

        public static void LoadScene(string sceneName) { Runtime.RequestLoad(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Runtime.RequestLoad(sceneName, mode); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Runtime.RequestUnload(GetSceneByName(sceneName).m_Data); }
    }
}
