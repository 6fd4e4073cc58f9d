// Stand-in for Unity's UnityEngine.Transform and RectTransform: the object hierarchy (parent,
// children, sibling order, path lookup) and local/world position, rotation and scale computed
// through the parents with real matrix and quaternion maths.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
        [NonSerialized] internal Vector3 m_LocalPosition = Vector3.zero;
        [NonSerialized] internal Quaternion m_LocalRotation = Quaternion.identity;
        [NonSerialized] internal Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] internal Vector3? m_EulerHint;

        protected internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make a transform its own descendant");
                    return;
                }
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            SceneData oldScene = Runtime.SceneOf(m_GameObject);
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else m_GameObject.m_Scene = oldScene;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Runtime.RefreshTree(m_GameObject);
        }

        private static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public int GetSiblingIndex()
        {
            return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : Runtime.RootIndex(this);
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.m_Children)
                {
                    if (c.m_GameObject.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true;
            return false;
        }

        // ---- local space ----

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value.normalized; m_EulerHint = null; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_EulerHint ?? m_LocalRotation.eulerAngles; }
            set
            {
                m_LocalRotation = Quaternion.Euler(value);
                m_EulerHint = new Vector3(Quaternion.Norm360(value.x), Quaternion.Norm360(value.y), Quaternion.Norm360(value.z));
            }
        }

        // ---- world space ----

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent != null ? m_Parent.localToWorldMatrix * m : m;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition) : m_LocalPosition; }
            set { localPosition = m_Parent != null ? m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
        }


        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Only Horizontal is defined here, whereas Unity's RectTransform.Axis also has Vertical,
        /// so the else branch of SetSizeWithCurrentAnchors is reached only by casting another
        /// number to Axis.
        /// </summary>
        public enum Axis
        {
            Horizontal = 0
        }

        [NonSerialized] internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [NonSerialized] internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        // The anchored position is the local position in the parent's plane (anchors at the pivot).
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Rect rect
        {
            // The size is always sizeDelta and the offset comes from the pivot alone, whereas
            // Unity also adds the anchor span in the parent; a 100 by 100 rect with pivot (0.5,
            // 0.5) gives (-50, -50, 100, 100).
            get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // The size is written straight into sizeDelta; Unity instead derives sizeDelta from
            // the size and the parent's anchor span, so the two agree only when the anchors
            // coincide.
            if (axis == Axis.Horizontal) m_SizeDelta.x = size;
            else m_SizeDelta.y = size;
        }

        internal void CopyRectFrom(RectTransform o)
        {
            m_SizeDelta = o.m_SizeDelta;
            m_Pivot = o.m_Pivot;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
