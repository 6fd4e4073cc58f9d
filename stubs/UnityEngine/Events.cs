// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent with runtime listeners) and
// UnityEngine.EventSystems (pointer event data, the handler interfaces, UIBehaviour and
// EventTrigger). Events are delivered by Host.Click / Host.Drag.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listeners are stored as plain delegates, null ones are dropped, and Invoke calls a copy of
    /// the list, so adding or removing listeners during a call takes effect from the next Invoke;
    /// pointer events come from Host.Click and Host.Drag.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> m_Listeners = new List<Delegate>();

        protected void AddDelegate(Delegate d)
        {
            if (d != null) m_Listeners.Add(d);
        }

        protected Delegate[] Snapshot() { return m_Listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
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
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler
    {
        /// <summary>
        /// Each handler here is an empty virtual, unlike Unity's EventTrigger, which runs the
        /// callbacks of the entries in its triggers list for the matching event type; in this stub
        /// only a subclass override reacts.
        /// </summary>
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
