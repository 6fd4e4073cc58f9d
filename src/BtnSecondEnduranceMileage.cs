/*
 * Runs the endurance mileage test. ClickButton records the link name, blocks car click animations
 * and passes OpenEnduranceMileage to the door animator recovery, which drives the car with
 * TestDriveCar(1) and reports the test started. InterfaceClose returns 1 and changes nothing when
 * the same button is clicked again; for any other button it queues this button in
 * mainMenu.waitForSetActive, stops the drive, reports "0", reenables car click animations and
 * returns -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSecondEnduranceMileage : BtnBase
{
    public BtnSecondEnduranceMileage(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    {
    }

    public override int InterfaceClose(GameObject go)
    {
        if (uiManager.LastButton == uiManager.CurrentButton)
        {
            return 1;
        }

        mainMenu.waitForSetActive = btnGO;
        uiManager.CurrentWindowLinkName = string.Empty;

        uiManager.car.GetComponent<DriveComponent>().StopDriveCar();
        BackstageInteraction.Instance().Test("mileage_test", "0");
        uiManager.car.canCarClickAni = true;

        return -1;
    }
    public override int MenuClose(GameObject go)
    {
        return 0;
    }
    /// <summary>
    /// Has no RunState guard. The drive starts after the door animation is recovered.
    /// </summary>
    public override void ClickButton(GameObject go)
    {
        uiManager.CurrentWindowLinkName = btnName;
        uiManager.car.canCarClickAni = false;

        uiManager.car.GetComponent<AnimatorComponent>().ForciblyRecoverCarDoorAnimator(OpenEnduranceMileage);
    }
    private void OpenEnduranceMileage()
    {
        uiManager.car.canCarClickAni = false;
        uiManager.car.GetComponent<DriveComponent>().TestDriveCar(1);
        BackstageInteraction.Instance().Test("mileage_test", "1");
    }
}
