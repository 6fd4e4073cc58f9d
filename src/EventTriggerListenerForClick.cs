using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Like EventTriggerListener, but takes clicks only, so drags still reach a ScrollRect above it.
/// </summary>
public class EventTriggerListenerForClick : MonoBehaviour, IPointerClickHandler
{
    public delegate void ClickDelegate(GameObject go);
    public ClickDelegate onClick;

    public static EventTriggerListenerForClick Get(GameObject go)
    {
        EventTriggerListenerForClick listener = go.GetComponent<EventTriggerListenerForClick>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListenerForClick>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
