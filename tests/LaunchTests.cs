/*
 * Starts the app from launch JSON through Run.Launch and checks three outcomes. A first run with
 * good ids asks to download, steps the loading counter and saves the car's data. A second run on
 * the same data folder loads without asking. A launch lacking appid or carid shows the not-found
 * alert, whose quit button finishes the activity.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void GoodIdsLoadEverythingAndShowTheCar()
    {
        string data = Run.NewData();
        Run.Launch(Run.Car1, data);
        Run.Do("wait 1");
        Assert.Equal("1001", GlobalControl.CAR_ID);
        Assert.Equal("demo", GlobalControl.appId);
        Assert.StartsWith("https://", GlobalControl.UrlAll);
        Assert.True(Run.Shown("Canvas_SDK/WindowAlert"));
        Assert.Equal(GlobalControl.DocumentDic["NeedRefresh"].Head, Run.Text("Canvas_SDK/WindowAlert/Head"));
        Run.Do("click Canvas_SDK/WindowAlert/BtnRetry");
        List<string> steps = new List<string>();
        // Samples the step label each frame, recording each distinct text once, and stops when the
        // label hides or after 100 frames so a stuck loader cannot hang the test.
        for (int frame = 0; frame < 100 && Run.Shown("Canvas_SDK/LoadingCircle/Step"); frame++)
        {
            string step = Run.Text("Canvas_SDK/LoadingCircle/Step");
            if (!steps.Contains(step))
            {
                steps.Add(step);
            }
            UnityEngine.Host.Frame();
        }
        // Steps 3 to 10 of 12 must all appear, in this order.
        Assert.Equal("3/12,4/12,5/12,6/12,7/12,8/12,9/12,10/12", string.Join(",", steps));
        Run.Do("wait 4");

        Assert.True(Run.Shown("1001Prefab"));
        Assert.Same(MyCarManager.Instance().CarDic["1001"], MyCarManager.Instance().CurrentCar);
        Assert.True(Run.Find("MainCanvas").GetComponent<UnityEngine.Canvas>().enabled);
        Assert.Equal("ingame", LoadState.gameState);
        // newDown is true after a download in this run; the second-run test expects it false.
        Assert.True(GlobalControl.newDown);
        Assert.True(File.Exists(Path.Combine(data, "1001.bytes")));
        Assert.True(File.Exists(Path.Combine(data, "CarVersion.txt")));
    }

    [Fact]
    public void SecondRunLoadsFromSavedDataWithoutAsking()
    {
        string data = Run.NewData();
        // ShowCar on the same folder does the first download, so the launch that follows finds the
        // saved files.
        Run.ShowCar(data: data);
        Run.Launch(Run.Car1, data);
        Run.Do("wait 4");
        Assert.True(Run.Shown("1001Prefab"));
        Assert.False(GlobalControl.newDown);
        Assert.False(Run.Shown("Canvas_SDK/WindowAlert"));
    }

    [Theory]
    [InlineData("")]
    [InlineData("{\"appid\":\"demo\"}")]
    [InlineData("{\"carid\":\"1001\"}")]
    public void MissingIdsShowTheNotFoundAlertWhoseButtonsGoBack(string json)
    {
        Run.Launch(json);
        Assert.Equal("资源找不到啦！", Run.Text("Canvas_SDK/WindowAlert/Head"));
        Run.Do("click Canvas_SDK/WindowAlert/BtnQuit");
        Assert.Contains("Activity finished", Run.Output);
    }
}
