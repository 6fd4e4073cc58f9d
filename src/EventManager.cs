/*
 * A single shared instance maps event names to callback lists. AddListener creates a name's list
 * on first use, and TriggerListener hands the event object to each callback. The type parameter T
 * only constrains the argument, and callbacks receive the event as EventBase.
 */
using System.Collections.Generic;

public delegate void EventCallBack(EventBase e);

/// <summary>
/// Listeners by event name. A callback is registered once per name; triggering calls the
/// listeners registered at that moment.
/// </summary>
public class EventManager
{
    private static EventManager m_Instance;
    private Dictionary<string, List<EventCallBack>> listeners = new Dictionary<string, List<EventCallBack>>();

    public static EventManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new EventManager();
        }
        return m_Instance;
    }

    public void AddListener<T>(string eventName, EventCallBack callback) where T : EventBase
    {
        if (!listeners.ContainsKey(eventName))
        {
            listeners[eventName] = new List<EventCallBack>();
        }
        if (!listeners[eventName].Contains(callback))
        {
            listeners[eventName].Add(callback);
        }
    }

    public void RemoveListener<T>(string eventName, EventCallBack callback) where T : EventBase
    {
        // Removing from an unknown name, or removing a callback that is not listed, does nothing.
        // An emptied list stays under its name.
        if (listeners.ContainsKey(eventName))
        {
            listeners[eventName].Remove(callback);
        }
    }

    public void TriggerListener<T>(string eventName, T e) where T : EventBase
    {
        if (!listeners.ContainsKey(eventName))
        {
            return;
        }
        // Looping over a copy lets a callback add or remove listeners without making the list
        // throw mid-loop.
        foreach (EventCallBack callback in listeners[eventName].ToArray())
        {
            callback(e);
        }
    }

    /// <summary>
    /// Drops every name and callback, so listeners must be added again afterwards.
    /// </summary>
    public void ClearEventMgr()
    {
        listeners.Clear();
    }
}
