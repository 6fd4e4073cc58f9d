/*
 * Opens the colour submenu on the modify-grid base. When the button's "Select" child is inactive,
 * a click runs the elastic open, makes the button the current second button, has the colour
 * window's LogOfButton show its default item name and shows the car's modify arrow once for this
 * button's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSecondColor : BtnModifyBase
{
    public BtnSecondColor(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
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
        if (!go.transform.Find("Select").gameObject.activeInHierarchy)
        {
            go.GetComponent<UIElasticityEffet>().Open();
            uiManager.CurrentSecondButton = go;
            uiManager.windowColor.GetComponent<LogOfButton>().ShowDefaultItemName();
            uiManager.car.GetComponent<ModifyDataComponent>().ArrowShowOnce(go.name);
        }
    }
}
