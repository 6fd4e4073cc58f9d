/*
 * Opens the share window: a click shows it, hides the back control, closes the first-level menu,
 * clears the current first button and hides the back-to-app button, then runs the button's
 * ShareDemo capture coroutine on Tool's runner and reports share_open "1".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnShare : BtnBase
{
    public BtnShare(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    {
    }

    public override int InterfaceClose(GameObject go)
    {
        return 0;
    }
    public override int MenuClose(GameObject go)
    {
        return 0;
    }
    public override void ClickButton(GameObject go)
    {
        uiManager.windowShare.SetActive(true);
        uiManager.backapp.SetActive(false);
        uiManager.FirstDegreeMenuOpenOrClose(false);
        uiManager.CurrentFirstButton = null;
        BackToApp.Instance.BackBtnHideShow(false);

        Tool.Instance().StartCustomCoroutine(go.GetComponent<ShareDemo>().CaptureBeforeEditor());
        BackstageInteraction.Instance().Share("share_open", "1");
    }
}
