/*
 * Opens the modify menu: a click does nothing while the button's "Select" child is active;
 * otherwise it shows the back control, makes the button the current first button and runs its
 * elastic open effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnModify : BtnBase
{
    public BtnModify(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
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
        // The button needs a child named "Select"; without it Find returns null and this line
        // throws.
        if (!go.transform.Find("Select").gameObject.activeInHierarchy)
        {
            uiManager.backapp.SetActive(true);
            // Set before Open, so the follow effect sees the menu that opens.
            uiManager.CurrentFirstButton = go;
            go.GetComponent<UIElasticityEffet>().Open();
        }
    }
}
