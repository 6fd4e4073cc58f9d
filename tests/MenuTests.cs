/*
 * Checks the main menu through button selection and window state. Opening one menu shows its
 * second-level buttons and pushes the next menu button aside. Clicking another menu closes the
 * open one first. backapp closes the linked window and selects btnRecover, and a second click on a
 * linked button closes its window.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    const string Menu = Ui.Menu;

    [Fact]
    public void MenusOpenElasticallyOneButtonSelectedAndTheNeighbourFollows()
    {
        Run.ShowCar();
        Transform btnTest = Run.Find(Menu + "btnTest").transform;
        // btnTest's closed x is the reference: it must move right while Modify is open and return
        // to it, to three decimals, once Modify closes.
        float closedX = btnTest.localPosition.x;
        Assert.False(Ui.Open("MainCanvas/Modify/btnSecondColor"));

        Run.Do("click " + Menu + "btnModify", "wait 2");
        Assert.True(Ui.Selected(Menu + "btnModify"));
        Assert.True(Ui.Open("MainCanvas/Modify/btnSecondColor"));
        Assert.True(btnTest.localPosition.x > closedX);

        // The open menu closes first; the click on btnTest is replayed once it has closed.
        Run.Do("click " + Menu + "btnTest", "wait 3");
        Assert.False(Ui.Selected(Menu + "btnModify"));
        Assert.True(Ui.Selected(Menu + "btnTest"));
        Assert.False(Ui.Open("MainCanvas/Modify/btnSecondColor"));
        Assert.True(Ui.Open("MainCanvas/Test/btnSecondAccelerateSpeedTest"));
        Assert.Equal(closedX, btnTest.localPosition.x, 3);
    }

    [Fact]
    public void BackappRestoresTheMenu()
    {
        Run.ShowCar();
        Run.Do("click " + Menu + "btnPrice", "wait 2");
        Assert.True(Ui.Open("MainCanvas/windowPrice/Mask"));
        // CurrentWindowLinkName holds the button that opened the current window; empty means none
        // is linked.
        Assert.Equal(ButtonName.BtnPrice, UImanager.Instance().CurrentWindowLinkName);

        Run.Do("click MainCanvas/backapp", "wait 2");
        Assert.False(Ui.Open("MainCanvas/windowPrice/Mask"));
        Assert.Equal(string.Empty, UImanager.Instance().CurrentWindowLinkName);
        Assert.False(Ui.Selected(Menu + "btnPrice"));
        Assert.True(Ui.Selected(Menu + "btnRecover"));
        // Closing the price window logs price with "0".
        Assert.True(Ui.Logged("price", "0"));
    }

    [Fact]
    public void ASecondClickOnTheLinkedButtonClosesItsWindow()
    {
        Run.ShowCar();
        Run.Do("click " + Menu + "btnHotPoint", "wait 1");
        Assert.True(Run.Shown("1001Prefab/base/CarModel/CARItem/HotPoint/Appearance/1001_front"));
        Assert.True(Ui.Selected(Menu + "btnHotPoint"));

        Run.Do("click " + Menu + "btnHotPoint", "wait 1");
        Assert.False(Run.Shown("1001Prefab/base/CarModel/CARItem/HotPoint/Appearance/1001_front"));
        Assert.False(Ui.Selected(Menu + "btnHotPoint"));
        Assert.Equal(string.Empty, UImanager.Instance().CurrentWindowLinkName);
    }
}
