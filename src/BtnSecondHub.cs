/*
 * Opens the hub submenu on the modify-grid base. When the button's "Select" child is inactive, a
 * click runs the elastic open, makes it the current second button, has each RemouldItemButton in
 * the static RemouldMenu.list show its default item name and shows the car's modify arrow once for
 * this button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSecondHub : BtnModifyBase
{
    public BtnSecondHub(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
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
            foreach(RemouldItemButton item in RemouldMenu.list)
            {
                item.ShowDefaultItemName();
            }
            uiManager.car.GetComponent<ModifyDataComponent>().ArrowShowOnce(go.name);
        }
    }
}
