// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent with runtime listeners) and
// UnityEngine.EventSystems (EventSystem, pointer event data, the handler interfaces, UIBehaviour
// and EventTrigger). Events are delivered by Host.Click / Host.Drag.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> m_Listeners = new List<Delegate>();

        public void RemoveAllListeners() { m_Listeners.Clear(); }
        public int GetPersistentEventCount() { return 0; }

        protected void AddDelegate(Delegate d)
        {
            if (d != null) m_Listeners.Add(d);
        }

        protected void RemoveDelegate(Delegate d)
        {
            int i = m_Listeners.FindIndex(x => x.Equals(d));
            if (i >= 0) m_Listeners.RemoveAt(i);
        }

        protected Delegate[] Snapshot() { return m_Listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveDelegate(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }

        public EventSystem eventSystem { get; }
        public bool used { get; private set; }
        public GameObject selectedObject { get; set; }

        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
        public bool IsDestroyed() { return !IsAlive(this); }
    }

    public class EventSystem : UIBehaviour
    {
        internal static EventSystem s_Current;

        public static EventSystem current
        {
            get { return s_Current; }
            set { s_Current = value; }
        }

        public GameObject currentSelectedGameObject { get; private set; }
        public GameObject firstSelectedGameObject { get; set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        protected virtual void OnEnable()
        {
            if (s_Current == null) s_Current = this;
        }

        protected virtual void OnDisable()
        {
            if (s_Current == this) s_Current = null;
        }
    }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler
    {
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }
}
