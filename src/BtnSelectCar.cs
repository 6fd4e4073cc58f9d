/*
 * Opens the car selection menu when the button's "Select" child is inactive: it runs the elastic
 * open, makes the button the current first button and calls ChangeCar on the add-car window. A
 * selected button ignores the click; both close hooks return 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnSelectCar : BtnBase
{
    public BtnSelectCar(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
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
            uiManager.CurrentFirstButton = go;
            // Slides up the current car's name label.
            uiManager.windowAddCar.GetComponent<ChangeCar>().ShowDefaultItemName();
        }
    }
}
