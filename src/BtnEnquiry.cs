/*
 * Handles the enquiry button: a click hides the back control, clears the current first-level
 * button, opens the EnquiryUI page on the enquiry window, sends Agency("1") to the backstage and
 * hides the back-to-app button. Both close hooks return 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnEnquiry : BtnBase
{
    public BtnEnquiry(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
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
        uiManager.backapp.SetActive(false);
        uiManager.CurrentFirstButton = null;
        uiManager.windowEnquiry.GetComponent<EnquiryUI>().OpenPage();
        BackstageInteraction.Instance().Agency("1");
        BackToApp.Instance.BackBtnHideShow(false);
    }
}
