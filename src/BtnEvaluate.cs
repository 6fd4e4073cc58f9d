/*
 * Toggles the evaluation window. ClickButton shows the back control, flips CurrentWindowLinkName
 * between this button's name and empty, then hands ClickEvaluateWindow to the car's
 * AnimatorComponent as the callback of ForciblyRecoverCarDoorAnimator. InterfaceClose calls the
 * same toggle directly, clears the link name and lets car clicks animate again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnEvaluate : BtnBase
{
    public BtnEvaluate(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    {
    }

    public override int InterfaceClose(GameObject go)
    {
        ClickEvaluateWindow();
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
        uiManager.car.GetComponent<AnimatorComponent>().ForciblyRecoverCarDoorAnimator(ClickEvaluateWindow);
    }

    private void ClickEvaluateWindow()
    {
        // Both windows flip together from the evaluate window's hierarchy state; for example, when
        // it is open, isopen is true, both are hidden and "0" is reported.
        bool isopen = uiManager.windowEvaluate.activeInHierarchy;
        uiManager.windowEvaluate.SetActive(!isopen);
        uiManager.windowEvaluateUI.SetActive(!isopen);
        BackstageInteraction.Instance().Evaluate(isopen ? "0" : "1");
    }
}
