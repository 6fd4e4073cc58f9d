/*
 * Opens the test submenu: a click always hides the back control, and when the button's "Select"
 * child is inactive it runs the elastic open and makes the button the current first button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnTest : BtnBase
{
    public BtnTest(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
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

        if (!go.transform.Find("Select").gameObject.activeInHierarchy)
        {
            go.GetComponent<UIElasticityEffet>().Open();
            uiManager.CurrentFirstButton = go;
        }
    }
}
