/*
 * Toggles the price panel. A click always shows the back control; when the button's "Select" child
 * is inactive it runs the elastic open, makes the button current, reports Price "1" and records
 * this button as the window link, and when already selected it only reports "0" and clears the
 * link. InterfaceClose reports "0" and clears the link too.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnPrice : BtnBase
{
    public BtnPrice(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    {
    }

    public override int InterfaceClose(GameObject go)
    {
        BackstageInteraction.Instance().Price("0");
        uiManager.CurrentWindowLinkName = string.Empty;
        return 0;
    }
    public override int MenuClose(GameObject go)
    {
        return 0;
    }
    public override void ClickButton(GameObject go)
    {
        uiManager.backapp.SetActive(true);
        if (!go.transform.Find("Select").gameObject.activeInHierarchy)
        {
            go.GetComponent<UIElasticityEffet>().Open();
            uiManager.CurrentFirstButton = go;
            BackstageInteraction.Instance().Price("1");
            uiManager.CurrentWindowLinkName = btnName;
        }
        else
        {
            BackstageInteraction.Instance().Price("0");
            uiManager.CurrentWindowLinkName = string.Empty;
        }
    }
}
