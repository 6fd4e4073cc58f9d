/*
 * Checks the Modify menu's colour and hub lists on car 1001. A swatch repaints body and roof,
 * marks itself with its name, plays its sound, scrolls the grid and logs. A hub item shows only
 * its wheel set. The paint returns to red when the car is chosen again. Each list's scroll hint
 * shows only the first time its button opens.
 */
using UnityEngine;
using Xunit;

public class ModifyTests
{
    const string Colors = "MainCanvas/windowColor/ScrollView/Viewport/Grid/";
    const string Hubs = "MainCanvas/windowHub/ScrollView/Viewport/Grid/";

    /// <summary>
    /// Opens Modify, then one of its second-level buttons, waiting for each to open.
    /// </summary>
    static void OpenModify(string second)
    {
        Run.ShowCar();
        Run.Do("click " + Ui.Menu + "btnModify", "wait 2", "click MainCanvas/Modify/" + second, "wait 1");
    }

    [Fact]
    public void ASwatchRecoloursBodyAndRoofShowsItsNameScrollsAndLogs()
    {
        OpenModify("btnSecondColor");
        AllResources car = Run.Find("1001Prefab").GetComponent<AllResources>();
        Assert.Equal(new[] { "Red", "White", "Black" }, new[] { Run.Find(Colors + "Red").name, Run.Find(Colors + "White").name, Run.Find(Colors + "Black").name });
        Assert.Equal(Color.red, car.carBody.color);
        Transform grid = Run.Find(Colors.TrimEnd('/')).transform;
        // When the list opens, the grid sits at x 55. Picking Black moves it to -55, and picking
        // the first swatch, Red, brings it back to 55.
        Assert.Equal(55f, grid.localPosition.x, 3);

        Run.Do("click " + Colors + "Black", "wait 2");
        Assert.Equal(Color.black, car.carBody.color);
        Assert.Equal(Color.black, car.cartop.color);
        Assert.True(Run.Shown(Colors + "Black/Select/Info"));
        Assert.Equal("Black", Run.Text(Colors + "Black/Select/Info/Text"));
        Assert.False(Run.Shown(Colors + "Red/Select"));
        // The swatch click plays transColor; a hub click plays headWheel instead.
        Assert.Equal("transColor", SoundManager.instance.audioSource.clip.name);
        Assert.Equal(-55f, grid.localPosition.x, 3);
        Assert.True(Ui.Logged("colorid", "Black"));

        // The first swatch scrolls the list back to its head.
        Run.Do("click " + Colors + "Red", "wait 2");
        Assert.Equal(55f, grid.localPosition.x, 3);
        Assert.Equal(Color.red, car.carBody.color);
    }

    [Fact]
    public void BackOnARoofedCarTheRoofTakesTheDefaultPaint()
    {
        OpenModify("btnSecondColor");
        Run.Do("click " + Colors + "Black", "wait 2");
        string cars = "MainCanvas/windowAddCar/Scroll/Viewport/Grid/";
        // With 1001 painted black, the car changes to 1002 through the download retry and then
        // back to 1001; both body and roof must come back red.
        Run.Do("click " + Ui.Menu + "btnSelectCar", "wait 2", "click " + cars + "1002", "wait 3", "click Canvas_SDK/WindowAlert/BtnRetry", "wait 4");
        Run.Do("click " + Ui.Menu + "btnSelectCar", "wait 2", "click " + cars + "1001", "wait 4");
        AllResources car = Run.Find("1001Prefab").GetComponent<AllResources>();
        Assert.Equal(Color.red, car.carBody.color);
        Assert.Equal(Color.red, car.cartop.color);
    }

    [Fact]
    public void AHubItemShowsItsWheelSetAndLogs()
    {
        OpenModify("btnSecondHub");
        string wheels = "1001Prefab/base/CarModel/Wheels/";
        // Wheels_0 shows at first; choosing Wheels_2 leaves it as the only set shown.
        Assert.True(Run.Shown(wheels + "Wheels_0"));
        Run.Do("click " + Hubs + "Wheels_2", "wait 1");
        Assert.True(Run.Shown(wheels + "Wheels_2"));
        Assert.False(Run.Shown(wheels + "Wheels_0"));
        Assert.False(Run.Shown(wheels + "Wheels_1"));
        Assert.True(Run.Shown(Hubs + "Wheels_2/Select/Info"));
        Assert.False(Run.Shown(Hubs + "Wheels_0/Select"));
        Assert.Equal("headWheel", SoundManager.instance.audioSource.clip.name);
        Assert.True(Ui.Logged("wheelhub", "Wheels_2"));
    }

    [Fact]
    public void TheScrollHintShowsOnlyTheFirstTimeAButtonOpens()
    {
        OpenModify("btnSecondColor");
        Assert.True(Run.Shown("MainCanvas/windowColor/Arrow"));
        // After three seconds the arrow hides; reopening colours after hubs must not show it
        // again.
        Run.Do("wait 3");
        Assert.False(Run.Shown("MainCanvas/windowColor/Arrow"));

        Run.Do("click MainCanvas/Modify/btnSecondHub", "wait 2");
        Assert.True(Run.Shown("MainCanvas/windowHub/Arrow"));
        Run.Do("click MainCanvas/Modify/btnSecondColor", "wait 2");
        Assert.True(Ui.Selected("MainCanvas/Modify/btnSecondColor"));
        Assert.False(Run.Shown("MainCanvas/windowColor/Arrow"));
    }
}
