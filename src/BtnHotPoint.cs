/*
 * Toggles the hot points on the car. ClickButton shows the back control, flips
 * CurrentWindowLinkName between this button's name and empty, and hands ClickHotPointWindow to the
 * door animator recovery as its callback. InterfaceClose runs the toggle directly, clears the link
 * name and reenables car click animations.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnHotPoint : BtnBase
{
    public BtnHotPoint(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    {
    }

    public override int InterfaceClose(GameObject go)
    {
        ClickHotPointWindow();
        uiManager.CurrentWindowLinkName = string.Empty;
        uiManager.car.canCarClickAni = true;

        return 0;
    }
    public override int MenuClose(GameObject go)
    {
        return 0;
    }
    public override void ClickButton(GameObject go)
    {
        uiManager.backapp.SetActive(true);

        if (uiManager.CurrentWindowLinkName.Equals(btnName))
        {
            uiManager.CurrentWindowLinkName = string.Empty;
        }
        else
        {
            uiManager.CurrentWindowLinkName = btnName;
        }
        uiManager.car.GetComponent<AnimatorComponent>().ForciblyRecoverCarDoorAnimator(ClickHotPointWindow);
    }

    private void ClickHotPointWindow()
    {
        // The flag is static, so it is shared with any other code that reads HotPoint; two toggles
        // restore the starting state.
        HotPoint.isHotPointOn = !HotPoint.isHotPointOn;
        // Each point is set to the new flag, so a point that was out of step is forced to match.
        foreach (GameObject obj in HotPoint.pointlist)
        {
            obj.SetActive(HotPoint.isHotPointOn);
        }
    }
}
