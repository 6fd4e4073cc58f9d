// Stand-in for the Unity player's inner loop: object registry, life-cycle messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy, found by reflection), deferred Destroy,
// coroutines, Invoke, scene loading and Instantiate's hierarchy cloning. Host.cs steps it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        private static int s_NextHandle;
        public readonly string Name;
        public readonly int Handle = ++s_NextHandle;
        public bool Loaded = true;

        public SceneData(string name) { Name = name; }
    }

    internal static class Runtime
    {
        private const int WaitNext = 0, WaitTime = 1, WaitEnd = 2, WaitCo = 3, WaitPoll = 4;
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        internal static readonly List<Renderer> s_Renderers = new List<Renderer>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        private static readonly List<KeyValuePair<int, Action>> s_NextFrame = new List<KeyValuePair<int, Action>>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_MethodCache = new Dictionary<(Type, string), MethodInfo>();

        private static int s_Suppress;
        private static readonly List<Component> s_DeferredComponents = new List<Component>();
        private static readonly List<GameObject> s_DirtyTrees = new List<GameObject>();
        internal static int s_BuildingPrefab;
        internal static SceneData s_BuildScene;

        internal static readonly List<SceneData> s_Scenes = new List<SceneData>();
        internal static SceneData s_Active;
        internal static readonly SceneData s_Ddol = new SceneData("DontDestroyOnLoad");
        internal static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<PendingLoad> s_PendingLoads = new List<PendingLoad>();
        private static bool s_PastEndOfFrame = true;

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Repeat;
            public bool Cancelled;
        }

        private sealed class PendingLoad
        {
            public string Name;
            public SceneManagement.LoadSceneMode Mode;
            public AsyncOperation Op;
        }

        static Runtime()
        {
            ResetScenes();
        }

        private static int Frame { get { return Time.s_FrameCount; } }

        // ---------------- registry ----------------

        internal static void RegisterGameObject(GameObject go)
        {
            s_GameObjects.Add(go);
            if (s_BuildingPrefab > 0) go.m_IsAsset = true;
            else go.m_Scene = s_BuildScene ?? ActiveScene;
            if (s_Suppress > 0) s_DeferredComponents.Add(go.m_Transform);
        }

        internal static void AttachComponent(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            s_Components.Add(c);
            if (c is Camera cam) s_Cameras.Add(cam);
            if (c is Renderer r) s_Renderers.Add(r);
            if (s_Suppress > 0) s_DeferredComponents.Add(c);
        }

        internal static void SwapToRect(GameObject go)
        {
            Transform old = go.m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_EulerHint = old.m_EulerHint;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform c in old.m_Children)
            {
                c.m_Parent = rt;
                rt.m_Children.Add(c);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            go.m_Transform = rt;
            go.m_Components[0] = rt;
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject g in s_GameObjects.ToArray())
            {
                if (!g.m_Destroyed && !g.m_IsAsset) yield return g;
            }
        }

        internal static SceneData SceneOf(GameObject go)
        {
            if (go == null || go.m_IsAsset) return null;
            return go.m_Transform.root.m_GameObject.m_Scene;
        }

        internal static SceneData ActiveScene
        {
            get
            {
                if (s_Active == null)
                {
                    s_Active = s_Scenes.Count > 0 ? s_Scenes[0] : new SceneData("");
                    if (!s_Scenes.Contains(s_Active)) s_Scenes.Add(s_Active);
                }
                return s_Active;
            }
        }

        internal static int RootIndex(Transform t)
        {
            SceneData s = SceneOf(t.m_GameObject);
            int i = 0;
            foreach (GameObject g in s_GameObjects)
            {
                if (g.m_Destroyed || g.m_IsAsset || g.m_Transform.m_Parent != null || g.m_Scene != s) continue;
                if (g.m_Transform == t) return i;
                i++;
            }
            return 0;
        }

        internal static IEnumerable<Component> ComponentsInTree(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.ActiveChain) yield break;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                foreach (Component c in ComponentsInTree(child.m_GameObject, type, includeInactive)) yield return c;
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject g in LiveGameObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g))
                {
                    yield return g;
                    continue;
                }
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static GameObject FindGameObject(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in LiveGameObjects())
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.m_GameObject.name == parts[i];
                }
                if (ok && rooted && t.m_Parent != null) ok = false;
                if (ok) return g;
            }
            return null;
        }

        // ---------------- life cycle ----------------

        internal static bool IsLive(GameObject go)
        {
            return go != null && !go.m_Destroyed && !go.m_IsAsset && go.ActiveChain;
        }

        internal static void BeginDefer()
        {
            s_Suppress++;
        }

        internal static void EndDefer()
        {
            if (--s_Suppress > 0) return;
            Component[] comps = s_DeferredComponents.ToArray();
            GameObject[] dirty = s_DirtyTrees.ToArray();
            s_DeferredComponents.Clear();
            s_DirtyTrees.Clear();
            foreach (Component c in comps) RefreshComponent(c);
            foreach (GameObject g in dirty) RefreshTree(g);
        }

        internal static void RefreshComponent(Component c)
        {
            if (s_Suppress > 0)
            {
                s_DeferredComponents.Add(c);
                return;
            }
            if (c.m_Destroyed || c.m_GameObject == null) return;
            GameObject go = c.m_GameObject;
            bool live = IsLive(go);
            if (live && !c.m_Awoken)
            {
                c.m_Awoken = true;
                CallMessage(c, "Awake", null);
                if (c.m_Destroyed) return;
                live = IsLive(go);
            }
            bool on = live && c.SelfEnabled;
            if (on && !c.m_Enabled)
            {
                c.m_Enabled = true;
                CallMessage(c, "OnEnable", null);
            }
            else if (!on && c.m_Enabled)
            {
                c.m_Enabled = false;
                CallMessage(c, "OnDisable", null);
            }
            if (!live && c is MonoBehaviour mb) StopCoroutines(mb, co => true);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (s_Suppress > 0)
            {
                s_DirtyTrees.Add(go);
                return;
            }
            if (go == null || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) RefreshComponent(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) RefreshTree(child.m_GameObject);
        }

        private static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, withArg ? name + "/1" : name);
            if (s_MethodCache.TryGetValue(key, out MethodInfo mi)) return mi;
            mi = null;
            for (Type t = type; t != null && mi == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 || (withArg && n == 1))
                    {
                        if (mi == null || n == 1) mi = m;
                    }
                }
            }
            s_MethodCache[key] = mi;
            return mi;
        }

        internal static object CallMethod(object target, string name, object arg, bool report)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg != null);
            if (m == null)
            {
                if (report) Debug.LogError("Method '" + name + "' not found on " + target.GetType().Name);
                return null;
            }
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void CallMessage(Component c, string name, object arg)
        {
            if (c.m_Destroyed) return;
            MethodInfo m = FindMethod(c.GetType(), name, arg != null);
            if (m == null) return;
            object r;
            try
            {
                r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            if (r is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
        }

        internal static void SafeCall(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---------------- destroy ----------------

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                if (messages)
                {
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.m_Components.ToArray())
                        {
                            if (c.m_Enabled)
                            {
                                c.m_Enabled = false;
                                CallMessage(c, "OnDisable", null);
                            }
                        }
                    }
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.m_Components.ToArray())
                        {
                            if (c.m_Awoken) CallMessage(c, "OnDestroy", null);
                        }
                    }
                }
                Transform p = go.m_Transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.m_Transform);
                foreach (GameObject g in tree)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components) KillComponent(c);
                }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) return;
                if (messages && comp.m_Enabled)
                {
                    comp.m_Enabled = false;
                    CallMessage(comp, "OnDisable", null);
                }
                if (messages && comp.m_Awoken) CallMessage(comp, "OnDestroy", null);
                if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
                KillComponent(comp);
            }
            else
            {
                obj.m_Destroyed = true;
                if (obj is AssetBundle ab) AssetBundle.s_Loaded.Remove(ab);
            }
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.m_Transform.m_Children) Collect(c.m_GameObject, list);
        }

        private static void KillComponent(Component c)
        {
            c.m_Destroyed = true;
            c.m_Enabled = false;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
            }
        }

        private static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                List<Object> due = new List<Object>();
                for (int i = s_PendingDestroy.Count - 1; i >= 0; i--)
                {
                    if (s_PendingDestroy[i].Value <= Time.s_Time + 1e-6)
                    {
                        due.Insert(0, s_PendingDestroy[i].Key);
                        s_PendingDestroy.RemoveAt(i);
                    }
                }
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o, true);
            }
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Cameras.RemoveAll(c => c.m_Destroyed);
            s_Renderers.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go == null || go.m_IsAsset) return;
            go.m_Transform.root.m_GameObject.m_Scene = s_Ddol;
        }

        // ---------------- coroutines and invokes ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine routine is null");
                return null;
            }
            if (owner.m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the " + owner.GetType().Name + " has been destroyed.");
                return null;
            }
            if (owner.m_GameObject != null && !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = name };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            co.m_LastStepFrame = Frame;
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.m_Done) return;
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co.m_Routine.Current;
            co.m_WaitKind = WaitNext;
            co.m_WaitObject = null;
            co.m_ResumeFrame = Frame + 1;
            switch (y)
            {
                case WaitForSeconds w:
                    co.m_WaitKind = WaitTime;
                    co.m_ResumeTime = Time.s_Time + w.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.m_WaitKind = WaitEnd;
                    co.m_ResumeFrame = s_PastEndOfFrame ? Frame + 1 : Frame;
                    break;
                case Coroutine c:
                    WaitOn(co, c);
                    break;
                case CustomYieldInstruction _:
                case AsyncOperation _:
                    co.m_WaitKind = WaitPoll;
                    co.m_WaitObject = y;
                    break;
                case IEnumerator e:
                    WaitOn(co, StartCoroutine(co.m_Owner, e, null));
                    break;
            }
        }

        private static void WaitOn(Coroutine co, Coroutine child)
        {
            if (child == null || child.m_Done) return;
            co.m_WaitKind = WaitCo;
            child.m_Waiters.Add(co);
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (Coroutine w in co.m_Waiters)
            {
                w.m_WaitKind = WaitNext;
                w.m_ResumeFrame = Frame;
            }
            co.m_Waiters.Clear();
        }

        private static bool Ready(Coroutine co)
        {
            if (Frame < co.m_ResumeFrame) return false;
            switch (co.m_WaitKind)
            {
                case WaitNext: return true;
                case WaitTime: return Time.s_Time >= co.m_ResumeTime - 1e-5;
                case WaitPoll:
                    if (co.m_WaitObject is CustomYieldInstruction cy) return !cy.keepWaiting;
                    return ((AsyncOperation)co.m_WaitObject).isDone;
                default: return false;
            }
        }

        private static bool OwnerAlive(Coroutine co)
        {
            MonoBehaviour o = co.m_Owner;
            return !o.m_Destroyed && (o.m_GameObject == null || o.m_GameObject.activeInHierarchy);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            for (int pass = 0; pass < 1000; pass++)
            {
                bool stepped = false;
                foreach (Coroutine co in s_Coroutines.ToArray())
                {
                    if (co.m_Done || (!endOfFrame && co.m_LastStepFrame == Frame)) continue;
                    if (!OwnerAlive(co))
                    {
                        co.m_Done = true;
                        continue;
                    }
                    bool ready = endOfFrame ? co.m_WaitKind == WaitEnd && co.m_ResumeFrame <= Frame : Ready(co);
                    if (!ready) continue;
                    Step(co);
                    stepped = true;
                }
                if (!stepped) break;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner == (object)owner && !co.m_Done && match(co)) co.m_Done = true;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.s_Time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (e.Owner == (object)owner && (method == null || e.Method == method)) e.Cancelled = true;
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Cancelled) continue;
                if (e.Owner.m_Destroyed)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (Time.s_Time < e.Due - 1e-5) continue;
                if (e.Repeat > 0f) e.Due += e.Repeat;
                else e.Cancelled = true;
                CallMethod(e.Owner, e.Method, null, true);
            }
        }

        internal static void OnNextFrame(Action a)
        {
            s_NextFrame.Add(new KeyValuePair<int, Action>(Frame + 1, a));
        }

        // ---------------- scenes ----------------

        internal static void ResetScenes()
        {
            s_Scenes.Clear();
            s_Active = new SceneData("");
            s_Scenes.Add(s_Active);
        }

        internal static AsyncOperation RequestLoad(string name, SceneManagement.LoadSceneMode mode)
        {
            if (name == null || !s_SceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            s_PendingLoads.Add(new PendingLoad { Name = name, Mode = mode, Op = op });
            return op;
        }

        private static void ProcessLoads()
        {
            while (s_PendingLoads.Count > 0)
            {
                PendingLoad pl = s_PendingLoads[0];
                s_PendingLoads.RemoveAt(0);
                if (pl.Mode == SceneManagement.LoadSceneMode.Single)
                {
                    foreach (SceneData s in s_Scenes.ToArray()) UnloadNow(s);
                }
                SceneData sd = new SceneData(pl.Name);
                bool firstReal = s_Active == null || s_Active.Name == "" || !s_Active.Loaded;
                s_Scenes.Add(sd);
                if (pl.Mode == SceneManagement.LoadSceneMode.Single || firstReal) s_Active = sd;
                SceneData prev = s_BuildScene;
                s_BuildScene = sd;
                BeginDefer();
                try
                {
                    s_SceneBuilders[pl.Name]();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    s_BuildScene = prev;
                    EndDefer();
                }
                pl.Op.Complete();
            }
        }

        private static void UnloadNow(SceneData s)
        {
            s.Loaded = false;
            s_Scenes.Remove(s);
            foreach (GameObject g in LiveGameObjects())
            {
                if (g.m_Transform.m_Parent == null && g.m_Scene == s) DestroyNow(g, true);
            }
            if (s_Active == s) s_Active = null;
        }

        internal static AsyncOperation RequestUnload(SceneData s)
        {
            if (s == null || !s.Loaded) return null;
            s.Loaded = false;
            s_Scenes.Remove(s);
            foreach (GameObject g in LiveGameObjects())
            {
                if (g.m_Transform.m_Parent == null && g.m_Scene == s) Destroy(g, 0f);
            }
            if (s_Active == s) s_Active = s_Scenes.Count > 0 ? s_Scenes[0] : null;
            AsyncOperation op = new AsyncOperation();
            s_EndOfFrameOps.Add(op);
            return op;
        }

        private static readonly List<AsyncOperation> s_EndOfFrameOps = new List<AsyncOperation>();

        // ---------------- frame ----------------

        internal static void RunFrame()
        {
            // Each frame here runs scene loads, Start, Update, next-frame actions, coroutines,
            // Invoke, LateUpdate, visibility, end-of-frame coroutines and destroys, and nothing
            // else. It never calls FixedUpdate or any physics message, and it has no animation or
            // rendering step, whereas Unity's player loop calls FixedUpdate and the physics
            // callbacks on their own fixed timestep.
            Time.s_FrameCount++;
            s_PastEndOfFrame = false;
            Input.BeginFrame();
            ProcessLoads();

            Component[] comps = s_Components.ToArray();
            foreach (Component c in comps)
            {
                if (c.m_Enabled && !c.m_Started && !c.m_Destroyed)
                {
                    c.m_Started = true;
                    CallMessage(c, "Start", null);
                }
            }
            foreach (Component c in comps)
            {
                if (c.m_Enabled && c.m_Started && !c.m_Destroyed) CallMessage(c, "Update", null);
            }

            foreach (var a in s_NextFrame.ToArray())
            {
                if (a.Key <= Frame)
                {
                    s_NextFrame.Remove(a);
                    SafeCall(a.Value);
                }
            }
            RunCoroutines(false);
            RunInvokes();

            foreach (Component c in s_Components.ToArray())
            {
                if (c.m_Enabled && c.m_Started && !c.m_Destroyed) CallMessage(c, "LateUpdate", null);
            }

            UpdateVisibility();
            s_PastEndOfFrame = true;
            RunCoroutines(true);
            // Pending destroys run only after LateUpdate and after the WaitForEndOfFrame
            // coroutines, so those coroutines still see objects destroyed during this frame. Unity
            // carries out delayed destruction after the Update loop and before rendering, so its
            // end-of-frame coroutines do not see them.
            ProcessDestroys();
            foreach (AsyncOperation op in s_EndOfFrameOps) op.Complete();
            s_EndOfFrameOps.Clear();

            // Time moves by the fixed Host.FrameStep on every frame, however long the frame took
            // to run, and the unscaled clock does the same. In Unity, Time.time advances by the
            // measured frame duration, capped by maximumDeltaTime, and unscaled time follows real
            // time.
            Time.s_Time += Host.FrameStep * Time.timeScale;
            Time.s_Unscaled += Host.FrameStep;
        }

        private static void UpdateVisibility()
        {
            Camera cam = Camera.main;
            foreach (Renderer r in s_Renderers.ToArray())
            {
                if (r.m_Destroyed) continue;
                if (!IsLive(r.m_GameObject))
                {
                    r.m_Visible = false;
                    continue;
                }
                bool vis = false;
                if (cam != null)
                {
                    // Visibility depends only on whether the transform's pivot lies inside
                    // Camera.main's viewport and in front of it. No bounds, occlusion or other
                    // cameras are considered. Unity raises OnBecameVisible and OnBecameInvisible
                    // from the renderer's bounds as seen by any camera, the Scene view included.
                    Vector3 v = cam.WorldToViewportPoint(r.transform.position);
                    vis = v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
                }
                if (vis == r.m_Visible) continue;
                r.m_Visible = vis;
                foreach (Component c in r.m_GameObject.m_Components.ToArray())
                {
                    CallMessage(c, vis ? "OnBecameVisible" : "OnBecameInvisible", null);
                }
            }
        }

        internal static void ResetAll()
        {
            s_Suppress = 0;
            foreach (GameObject g in LiveGameObjects())
            {
                if (g.m_Transform.m_Parent == null) DestroyNow(g, true);
            }
            foreach (GameObject g in s_GameObjects)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
            }
            s_GameObjects.Clear();
            s_Components.Clear();
            s_Cameras.Clear();
            s_Renderers.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_NextFrame.Clear();
            s_DeferredComponents.Clear();
            s_DirtyTrees.Clear();
            s_Suppress = 0;
            s_BuildingPrefab = 0;
            s_BuildScene = null;
            s_SceneBuilders.Clear();
            s_Prefabs.Clear();
            s_PendingLoads.Clear();
            s_EndOfFrameOps.Clear();
            s_PastEndOfFrame = true;
            ResetScenes();
        }

        // ---------------- Instantiate ----------------

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if (src == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            BeginDefer();
            try
            {
                clone = CloneTree(src, null, map);
                clone.name = src.name + "(Clone)";
                foreach (Component c in src.GetComponentsInChildren<Component>(true))
                {
                    if (!(c is Transform) && map.TryGetValue(c, out object dst)) CopyFields(c, (Component)dst, map);
                }
                Transform t = clone.m_Transform;
                if (pos.HasValue)
                {
                    if (parent != null) t.SetParent(parent, false);
                    t.position = pos.Value;
                    t.rotation = rot ?? Quaternion.identity;
                }
                else if (parent != null)
                {
                    t.SetParent(parent, worldStays);
                }
            }
            finally
            {
                EndDefer();
            }
            return original is GameObject ? clone : (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map)
        {
            Transform st = src.m_Transform;
            GameObject g = st is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.tag = src.tag;
            Transform gt = g.m_Transform;
            gt.m_LocalPosition = st.m_LocalPosition;
            gt.m_LocalRotation = st.m_LocalRotation;
            gt.m_LocalScale = st.m_LocalScale;
            gt.m_EulerHint = st.m_EulerHint;
            if (st is RectTransform srt) ((RectTransform)gt).CopyRectFrom(srt);
            if (parent != null)
            {
                gt.m_Parent = parent.m_Transform;
                parent.m_Transform.m_Children.Add(gt);
            }
            map[src] = g;
            map[st] = gt;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                AttachComponent(g, nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children) CloneTree(child.m_GameObject, g, map);
            return g;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool own = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) continue;
                    Type ft = f.FieldType;
                    if (typeof(Delegate).IsAssignableFrom(ft)) continue;
                    if (!own && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!own && !IsSerializable(ft)) continue;
                    object v = f.GetValue(src);
                    // A UnityEvent field is replaced by a new empty event, so the clone keeps none
                    // of the source's persistent listeners. Unity's Instantiate copies the
                    // serialized listeners to the clone.
                    if (v is Events.UnityEventBase)
                    {
                        f.SetValue(dst, Activator.CreateInstance(v.GetType(), true));
                        continue;
                    }
                    f.SetValue(dst, CloneValue(v, map, 0));
                }
            }
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsInterface && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array arr)
            {
                Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
                return na;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(CloneValue(e, map, depth + 1));
                return nl;
            }
            if (v is AnimationCurve ac) return new AnimationCurve(ac.keys);
            if (v is Events.UnityEventBase) return Activator.CreateInstance(t, true);
            if (t.IsValueType || depth > 6 || !t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace != null && t.Namespace.StartsWith("System")) return v;
            object copy = t.GetConstructor(AnyInstance & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
            {
                bool own = bt.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in bt.GetFields(AnyInstance))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!own && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
                }
            }
            return copy;
        }
    }
}
