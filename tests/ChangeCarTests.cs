/*
 * Checks switching between cars 1001 and 1002 from the car list. The selection mark follows the
 * current car. Picking a car whose bundles must first be fetched raises the refresh alert. Once
 * retried, the old car is gone, and prices, billboard, colours, hubs, modify buttons and hot
 * points are rebuilt for the new car alone. A form opened afterwards must not duplicate provinces
 * or repeat the car list request.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChangeCarTests
{
    /// <summary>
    /// Path prefix of the car list grid; each entry is named by car id, so appending "1002"
    /// addresses that car.
    /// </summary>
    const string Cars = "MainCanvas/windowAddCar/Scroll/Viewport/Grid/";

    [Fact]
    public void PickingAnotherCarTearsThisOneDownAndShowsTheNewOneAlone()
    {
        Run.ShowCar();
        Run.Do("click " + Ui.Menu + "btnSelectCar", "wait 2");
        Assert.True(Ui.Selected(Cars + "1001"));
        Assert.False(Ui.Selected(Cars + "1002"));
        Assert.Equal("Aurora GT 2.0T", Run.Text(Cars + "1002/CarInfo"));

        Run.Do("click " + Cars + "1002", "wait 3");
        // 1002's bundles are not on this device yet: the download is asked for again.
        Assert.Equal(GlobalControl.DocumentDic["NeedRefresh"].Head, Run.Text("Canvas_SDK/WindowAlert/Head"));
        Run.Do("click Canvas_SDK/WindowAlert/BtnRetry", "wait 4");

        Assert.False(Run.Shown("1001Prefab"));
        Assert.True(Run.Shown("1002Prefab"));
        Assert.Equal("1002", MyCarManager.Instance().CurrentCar.CarId);
        Transform prices = Run.Find("MainCanvas/windowPrice/Mask/Grid").transform;
        Assert.Equal(3, prices.childCount);
        Assert.Equal("¥ 19.98万", prices.GetChild(0).Find("Price").GetComponent<Text>().text);
        Assert.Equal(2, Run.Node("MainCanvas/Billboard").childCount);
        Transform swatches = Run.Find("MainCanvas/windowColor/ScrollView/Viewport/Grid").transform;
        Assert.Equal(2, swatches.childCount);
        Assert.Equal("Blue", swatches.GetChild(0).name);
        Assert.Equal(2, Run.Find("MainCanvas/windowHub/ScrollView/Viewport/Grid").transform.childCount);
        // One child of Modify is not counted as a car button, hence the minus one; two buttons
        // remain for the new car.
        Assert.Equal(2, Run.Find("MainCanvas/Modify").transform.childCount - 1);
        // HotPoint.pointlist is static, so a count of exactly two means the first car's points
        // were not kept across the change.
        Assert.Equal(2, HotPoint.pointlist.Count);

        Run.Do("click " + Ui.Menu + "btnSelectCar", "wait 2");
        Assert.True(Ui.Selected(Cars + "1002"));
        Assert.False(Ui.Selected(Cars + "1001"));
    }

    [Fact]
    public void OpeningTheCarListSlidesUpTheCurrentCarsName()
    {
        Run.ShowCar();
        Run.Do("click " + Ui.Menu + "btnSelectCar", "wait 2");
        Assert.True(Run.Shown(Cars + "1001/Select/Info"));
        Assert.Equal("Aurora S 1.5T", Run.Text(Cars + "1001/Select/Info/Text"));
    }

    [Fact]
    public void AfterAChangeOfCarAFormHoldsTheProvincesOnceAndAsksOnce()
    {
        Run.ShowCar();
        Run.Do("click " + Ui.Menu + "btnSelectCar", "wait 2", "click " + Cars + "1002", "wait 3", "click Canvas_SDK/WindowAlert/BtnRetry", "wait 4");
        // Clearing the output first lets the single api/cars line be counted for this form alone.
        Run.Output.Clear();
        Run.Do("click " + Ui.Menu + "btnBookDrive", "wait 3");
        // Six options is the expected count; provinces filled a second time after the change would
        // raise it.
        Assert.Equal(6, Run.Find("MainCanvas/windowBookDrive/Province").GetComponent<Dropdown>().options.Count);
        Assert.Single(Run.Output, line => line.EndsWith("api/cars"));
    }
}
