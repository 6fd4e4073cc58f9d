// Stand-in for Unity's core object model: UnityEngine.Object (destroyed objects compare equal to
// null), GameObject, Component, Behaviour, MonoBehaviour, Coroutine and yield instructions, and the
// serialization attributes. The life cycle behind them lives in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        [NonSerialized] private int m_Id = ++s_nextId;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] private string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aDead = !IsAlive(a);
            bool bDead = !IsAlive(b);
            if (aDead || bDead) return aDead && bDead;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return !IsAlive(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return m_Id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Copy for Instantiate of plain assets (materials, textures, ...).
        internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.m_Id = ++s_nextId;
            o.m_Destroyed = false;
            return o;
        }

        public static Object Instantiate(Object original) { return Runtime.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Runtime.Instantiate(original, parent, false, null, null); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        public static void Destroy(Object obj) { Runtime.Destroy(obj, 0f); }
        public static void DontDestroyOnLoad(Object target) { Runtime.DontDestroyOnLoad(target); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Runtime.FindObjects(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Runtime.FindObjects(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal SceneData m_Scene;
        [NonSerialized] private string m_Tag = "Untagged";

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Transform = t;
            m_Components.Add(t);
            Runtime.RegisterGameObject(this);
            if (components != null)
            {
                foreach (Type c in components)
                {
                    if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
                }
            }
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return !m_IsAsset && ActiveChain; } }

        public string tag
        {
            get { return m_Tag; }
            // Any non-empty string is stored as the tag without checking that such a tag is
            // defined, whereas Unity rejects a tag that is not defined in the project; null or
            // empty falls back to "Untagged" here.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public bool CompareTag(string t) { return m_Tag == t; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            Runtime.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) Runtime.SwapToRect(this);
                return m_Transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Runtime.AttachComponent(this, c);
            Runtime.RefreshComponent(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in m_Components) if (c is T t) r.Add(t);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (Component c in Runtime.ComponentsInTree(this, type, includeInactive)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            foreach (Component c in Runtime.ComponentsInTree(this, typeof(T), includeInactive)) r.Add((T)(object)c);
            return r.ToArray();
        }

        public static GameObject Find(string name) { return Runtime.FindGameObject(name); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Enabled;
        [NonSerialized] internal bool m_Started;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }

        // Whether the component counts as switched on (Behaviours and Renderers can be switched off).
        internal virtual bool SelfEnabled { get { return true; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_BehaviourEnabled = true;

        public bool enabled
        {
            get { return m_BehaviourEnabled; }
            set
            {
                if (m_BehaviourEnabled == value) return;
                m_BehaviourEnabled = value;
                if (m_GameObject != null) Runtime.RefreshComponent(this);
            }
        }

        internal override bool SelfEnabled { get { return m_BehaviourEnabled; } }

        public bool isActiveAndEnabled
        {
            get { return m_BehaviourEnabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public MonoBehaviour()
        {
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Runtime.CallMethod(this, methodName, value, true);
            if (r is IEnumerator e) return Runtime.StartCoroutine(this, e, methodName);
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(string methodName) { Runtime.StopCoroutines(this, c => c.m_MethodName == methodName); }

        public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, -1f); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal int m_WaitKind;
        internal object m_WaitObject;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal int m_LastStepFrame = -1;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The min and max arguments are discarded here, whereas Unity's RangeAttribute keeps them
        /// in its public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
