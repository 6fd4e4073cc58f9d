/*
 * A scroll view that clears the shared CarTrans.canControlCar flag while the list is dragged and
 * sets it again when dragging ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectRewrite : ScrollRect
{
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        CarTrans.canControlCar = false;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        CarTrans.canControlCar = true;
    }
}
