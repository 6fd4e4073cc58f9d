/*
 * Subclasses the UI Dropdown and overrides item click and destruction, each passing straight to
 * the base.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropDown : Dropdown
{

    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {

        base.OnPointerClick(eventData);
    }


    protected override void DestroyItem(DropdownItem item)
    {
        base.DestroyItem(item);
    }
}
