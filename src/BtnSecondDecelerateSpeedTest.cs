/*
 * Runs the deceleration test, which starts only while the car is at RunState 2. ClickButton then
 * drives with TestDriveCar(-1), records the link name and reports the test started; in any other
 * state it puts the deceleration button in mainMenu.waitForSetActive instead. InterfaceClose stops
 * the drive and reports "0" unless the same button was clicked again, and returns 1 or -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSecondDecelerateSpeedTest : BtnBase
{
    public BtnSecondDecelerateSpeedTest(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    {
    }

    public override int InterfaceClose(GameObject go)
    {
        // 判断行驶状态
        int runState = uiManager.car.GetComponent<DriveComponent>().RunState; // 0-关闭
        // 判断点击方向
        if (uiManager.LastButton == uiManager.CurrentButton)
        {
            // Same button again: nothing stops.
            return 1;
        } else if (uiManager.CurrentButton == uiManager.BtnsDic[ButtonName.BtnWindTunnelTest].btnGO)
        {
            // Moving to the wind tunnel test falls through to -1 without reenabling car click
            // animations.
            uiManager.car.GetComponent<DriveComponent>().StopDriveCar();
            BackstageInteraction.Instance().Test("decelerate_test", "0");
            uiManager.CurrentWindowLinkName = string.Empty;
        } else if(uiManager.CurrentButton == uiManager.BtnsDic[ButtonName.BtnAccSpeed].btnGO
            && runState == 0)
        {
            // The acceleration button at RunState 0 also stops and falls through to -1.
            uiManager.car.GetComponent<DriveComponent>().StopDriveCar();
            BackstageInteraction.Instance().Test("decelerate_test", "0");
            uiManager.CurrentWindowLinkName = string.Empty;
        }
        else
        {
            // Every remaining case also reenables car click animations and returns 1.
            uiManager.car.GetComponent<DriveComponent>().StopDriveCar();
            uiManager.CurrentWindowLinkName = string.Empty;
            uiManager.car.canCarClickAni = true;
            BackstageInteraction.Instance().Test("decelerate_test", "0");
            return 1;
        }

        return -1;
    }
    public override int MenuClose(GameObject go)
    {
        return 0;
    }
    public override void ClickButton(GameObject go)
    {
        // This is set before the RunState check, so car click animations stay blocked even when
        // the test does not start.
        uiManager.car.canCarClickAni = false;
        if (uiManager.car.GetComponent<DriveComponent>().RunState == 2)
        {
            uiManager.car.GetComponent<DriveComponent>().TestDriveCar(-1);
            uiManager.CurrentWindowLinkName = btnName;
            BackstageInteraction.Instance().Test("decelerate_test", "1");
        }
        else
        {
            mainMenu.waitForSetActive = uiManager.BtnsDic[ButtonName.BtnDecSpeed].btnGO;
        }
    }
}
