// Stand-in for the Unity player itself, as seen by the program that hosts the scripts: it registers
// scenes and prefabs (what the editor would have authored), steps the frame loop, delivers pointer
// clicks and drags, and resets the whole engine between tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Registering a scene only stores its builder, while a prefab is built at once with deferral
    /// on, and an exception from its builder is logged instead of thrown. Run steps frames until
    /// simulated time reaches the target or a quit is requested. Click and Drag walk from the
    /// object up through its parents and deliver only to the first one with an enabled handler,
    /// returning whether they found one; Reset restores all static engine state.
    /// </summary>
    public static class Host
    {
        public static float FrameStep = 0.05f;
        public static Action<string> Output = Console.WriteLine;

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build)
        {
            Runtime.s_SceneBuilders[name] = build;
        }

        public static GameObject RegisterPrefab(string name, Action<GameObject> build)
        {
            GameObject root;
            Runtime.s_BuildingPrefab++;
            Runtime.BeginDefer();
            try
            {
                root = new GameObject(name);
                try
                {
                    build?.Invoke(root);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            finally
            {
                Runtime.s_BuildingPrefab--;
                Runtime.EndDefer();
            }
            Runtime.s_Prefabs[name] = root;
            return root;
        }

        public static GameObject Prefab(string name)
        {
            if (name != null && Runtime.s_Prefabs.TryGetValue(name, out GameObject p) && Object.IsAlive(p)) return p;
            return null;
        }

        public static void Frame()
        {
            Runtime.RunFrame();
        }

        public static void Run(float seconds)
        {
            double end = Time.s_Time + seconds - 1e-6;
            while (Time.s_Time < end && !QuitRequested) Frame();
        }

        public static bool Click(GameObject go)
        {
            if (!Object.IsAlive(go) || !go.activeInHierarchy) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                List<EventSystems.IPointerClickHandler> handlers = Handlers<EventSystems.IPointerClickHandler>(t.gameObject);
                if (handlers.Count == 0) continue;
                EventSystems.PointerEventData data = new EventSystems.PointerEventData();
                foreach (EventSystems.IPointerClickHandler h in handlers) Runtime.SafeCall(() => h.OnPointerClick(data));
                return true;
            }
            return false;
        }

        public static bool Drag(GameObject go, Vector2 delta)
        {
            if (!Object.IsAlive(go) || !go.activeInHierarchy) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                GameObject target = t.gameObject;
                if (Handlers<EventSystems.IDragHandler>(target).Count == 0) continue;
                EventSystems.PointerEventData data = new EventSystems.PointerEventData();
                foreach (var h in Handlers<EventSystems.IBeginDragHandler>(target)) Runtime.SafeCall(() => h.OnBeginDrag(data));
                data.delta = delta;
                foreach (var h in Handlers<EventSystems.IDragHandler>(target)) Runtime.SafeCall(() => h.OnDrag(data));
                foreach (var h in Handlers<EventSystems.IEndDragHandler>(target)) Runtime.SafeCall(() => h.OnEndDrag(data));
                return true;
            }
            return false;
        }

        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is T h)) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                list.Add(h);
            }
            return list;
        }

        public static void Reset()
        {
            Runtime.ResetAll();
            AssetBundle.s_Loaded.Clear();
            FrameStep = 0.05f;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Screen.Reset();
            SystemInfo.Reset();
            WebCamTexture.devices = new WebCamDevice[0];
            QuitRequested = false;
        }
    }
}
