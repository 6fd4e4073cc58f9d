/*
 * Runs the wind tunnel test: ClickButton records the link name, blocks car click animations and
 * passes OpenWindTunnelTest to the door animator recovery, which turns the car model's wind tunnel
 * test on and reports it started.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSecondWindTunnelTest : BtnBase
{
    public BtnSecondWindTunnelTest(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    {
    }

    public override int InterfaceClose(GameObject go)
    {
        if (uiManager.LastButton == uiManager.CurrentButton)
        {
            // Same button again: the test keeps running and nothing changes.
            return 1;
        }
        // Any other button queues this button in waitForSetActive, turns the test off, clears the
        // link, reports "0" and reenables car click animations before the return code is chosen.
        mainMenu.waitForSetActive = btnGO;

        uiManager.car.GetComponent<ModelComponent>().windTunnelTest(false);
        uiManager.CurrentWindowLinkName = string.Empty;
        BackstageInteraction.Instance().Test("wind_tunnel_test", "0");

        uiManager.car.canCarClickAni = true;
        // Moving to the deceleration button activates the queued icon at once and returns 1; other
        // buttons return -1.
        if (uiManager.CurrentButton == uiManager.BtnsDic[ButtonName.BtnDecSpeed].btnGO)
        {
            mainMenu.IconActive(mainMenu.waitForSetActive);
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
        uiManager.CurrentWindowLinkName = btnName;
        uiManager.car.canCarClickAni = false;

        uiManager.car.GetComponent<AnimatorComponent>().ForciblyRecoverCarDoorAnimator(OpenWindTunnelTest);
    }
    private void OpenWindTunnelTest()
    {
        uiManager.car.canCarClickAni = false;
        uiManager.car.GetComponent<ModelComponent>().windTunnelTest(true);
        BackstageInteraction.Instance().Test("wind_tunnel_test", "1");
    }
}
