/*
 * Handles the dealer button: a click hides the back control, clears the current first-level
 * button, opens the DealerUI page on the dealer window, sends Agency("1") to the backstage and
 * hides the back-to-app button. Both close hooks do nothing and return 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnAgency : BtnBase
{
    public BtnAgency(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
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
        uiManager.windowAgency.GetComponent<DealerUI>().OpenPage();
        BackstageInteraction.Instance().Agency("1");
        BackToApp.Instance.BackBtnHideShow(false);
    }
}
