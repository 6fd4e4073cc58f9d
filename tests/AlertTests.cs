/*
 * Tests that launch the app through Run with a chosen network reachability and check the alert
 * window's head text, the load state and whether the activity ends. Offline, loading stops at the
 * network alert, and its retry checks reachability again. Once online, retry moves on to the
 * refresh alert and then to the car prefab. The quit button, and the retry button of the
 * missing-resource alert, both end the activity.
 */
using UnityEngine;
using Xunit;

public class AlertTests
{
    const string Alert = "Canvas_SDK/WindowAlert/";

    [Fact]
    public void WithoutNetworkTheLoadingStopsAtTheNetworkAlertAndRetryChecksAgain()
    {
        Run.Launch(Run.Car1, network: NetworkReachability.NotReachable);
        Run.Do("wait 1");
        Assert.Equal("网络找不到了？", Run.Text(Alert + "Head"));
        Assert.Equal("start", LoadState.gameState);
        Run.Do("click " + Alert + "BtnRetry", "wait 1");
        Assert.Equal("网络找不到了？", Run.Text(Alert + "Head"));

        // Reachability is read again on each retry, so changing it between clicks moves the flow
        // on without a relaunch.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run.Do("click " + Alert + "BtnRetry", "wait 1");
        Assert.Equal(GlobalControl.DocumentDic["NeedRefresh"].Head, Run.Text(Alert + "Head"));
        Run.Do("click " + Alert + "BtnRetry", "wait 4");
        Assert.True(Run.Shown("1001Prefab"));
    }

    [Fact]
    public void TheNetworkRetryRepeatsTheCheckOfTheSceneStage()
    {
        Run.Launch(Run.Car1);
        Application.internetReachability = NetworkReachability.NotReachable;
        // The network is lost only after launch, so the state has already reached car when the
        // alert shows, and the main canvas is not built.
        Run.Do("wait 1", "click " + Alert + "BtnRetry", "wait 2");
        Assert.Equal("car", LoadState.gameState);
        Assert.Equal("网络找不到了？", Run.Text(Alert + "Head"));
        Assert.Null(Run.Find("MainCanvas"));

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run.Do("click " + Alert + "BtnRetry", "wait 4");
        Assert.True(Run.Shown("1001Prefab"));
        Assert.Equal("ingame", LoadState.gameState);
    }

    [Fact]
    public void QuitOnTheNetworkAlertGoesBack()
    {
        Run.Launch(Run.Car1, network: NetworkReachability.NotReachable);
        Run.Do("wait 1", "click " + Alert + "BtnQuit");
        Assert.Contains("Activity finished", Run.Output);
    }

    [Fact]
    public void RefusingTheDownloadRunsTheCallbackOnceThenGoesBack()
    {
        Run.Launch(Run.Car1);
        Run.Do("wait 1", "click " + Alert + "BtnQuit");
        // Refusing sets IsAgree to 0 and clears the callback at once, so the callback cannot run a
        // second time.
        Assert.Equal(0, AlertUI.Instance.IsAgree);
        Assert.Null(AlertUI.Instance.alertCallback);
        Run.Do("wait 2");
        Assert.Contains("Activity finished", Run.Output);
        Assert.Null(Run.Find("1001Prefab"));
    }

    [Fact]
    public void GoBackAlertsRetryButtonGoesBackToo()
    {
        Run.Launch("{\"appid\":\"nosuchmedia\",\"carid\":\"1001\"}");
        Run.Do("wait 1");
        Assert.Equal("资源找不到啦！", Run.Text(Alert + "Head"));
        Run.Do("click " + Alert + "BtnRetry");
        Assert.Contains("Activity finished", Run.Output);
    }
}
