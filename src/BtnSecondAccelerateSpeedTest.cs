/*
 * Runs the acceleration test. ClickButton starts only at RunState 0: it records the link name,
 * blocks car click animations and hands OpenSpeedTest to the door animator recovery, which hides
 * the add-car window, drives the car with TestDriveCar(1) and reports the test started.
 * InterfaceClose picks what to stop from the button now current and returns 1 or -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSecondAccelerateSpeedTest : BtnBase
{
    public BtnSecondAccelerateSpeedTest(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    {
    }

    public override int InterfaceClose(GameObject go)
    {
        // 判断行驶状态
        int runState = uiManager.car.GetComponent<DriveComponent>().RunState; //0-关闭 1-减速 2-加速
        // 判断点击方向
        if (uiManager.LastButton == uiManager.CurrentButton)
        {
            // Clicking the same button again stops nothing and returns 1.
            return 1;
        }
        else if (uiManager.CurrentButton == uiManager.BtnsDic[ButtonName.BtnWindTunnelTest].btnGO)
        {
            // Moving to the wind tunnel test stops the drive but leaves car click animations
            // blocked, then falls through to -1.
            uiManager.car.GetComponent<DriveComponent>().StopDriveCar();
            uiManager.CurrentWindowLinkName = string.Empty;
            BackstageInteraction.Instance().Test("accelerate_test", "0");
        }
        else if (uiManager.CurrentButton == uiManager.BtnsDic[ButtonName.BtnDecSpeed].btnGO
            && runState == 2)
        {
            // The car is not stopped here, so RunState stays 2, which the deceleration click
            // requires to start.
            uiManager.CurrentWindowLinkName = string.Empty;
            BackstageInteraction.Instance().Test("accelerate_test", "0");
        }
        else if(uiManager.CurrentButton == uiManager.BtnsDic[ButtonName.BtnDecSpeed].btnGO
            && runState == 1)
        {
            // At RunState 1 a deceleration click is redirected by setting CurrentButton back to
            // the acceleration button, and nothing stops.
            uiManager.CurrentButton = uiManager.BtnsDic[ButtonName.BtnAccSpeed].btnGO;
            return 1;
        }
        else
        {
            // Any other button stops the drive, reports "0", reenables car click animations and
            // returns 1.
            uiManager.car.GetComponent<DriveComponent>().StopDriveCar();
            uiManager.CurrentWindowLinkName = string.Empty;
            uiManager.car.canCarClickAni = true;
            BackstageInteraction.Instance().Test("accelerate_test", "0");
            return 1;
        }

        // Reached only from the wind tunnel branch and the RunState 2 deceleration branch.
        return -1;
    }
    public override int MenuClose(GameObject go)
    {
        return 0;
    }
    public override void ClickButton(GameObject go)
    {
        // Any nonzero RunState ignores the click, so this test cannot start over a running drive.
        if (uiManager.car.GetComponent<DriveComponent>().RunState != 0)
        {
            return;
        }

        uiManager.CurrentWindowLinkName = btnName;
        uiManager.car.canCarClickAni = false;

        uiManager.car.GetComponent<AnimatorComponent>().ForciblyRecoverCarDoorAnimator(OpenSpeedTest);
    }
    private void OpenSpeedTest()
    {
        uiManager.car.canCarClickAni = false;
        uiManager.windowAddCar.SetActive(false);
        uiManager.car.GetComponent<DriveComponent>().TestDriveCar(1);
        BackstageInteraction.Instance().Test("accelerate_test", "1");
    }
}
