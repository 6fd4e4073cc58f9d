/*
 * Checks what the back actions do on each platform. On the default Android run, both the SDK back
 * button and Escape log that the activity finished, and the button also requests a quit. On WebGL
 * and in the editor, Escape destroys the car, the canvas and the gyro object, and after a few
 * seconds the same car reloads in game state without a quit request.
 */
using UnityEngine;
using Xunit;

public class BackTests
{
    [Fact]
    public void OnAndroidTheBackButtonAndEscapeFinishTheActivity()
    {
        Run.ShowCar();
        Run.Do("click Canvas_SDK/ButtonBacktoapp");
        Assert.Contains("Activity finished", Run.Output);
        Assert.True(Host.QuitRequested);

        Run.ShowCar();
        Run.Do("key Escape");
        Assert.Contains("Activity finished", Run.Output);
    }

    [Theory]
    [InlineData("WebGL")]
    [InlineData("Editor")]
    public void OnWebGLAndInTheEditorBackTearsDownAndReloadsTheCar(string platform)
    {
        Run.ShowCar(platform: platform);
        GameObject car = Run.Find("1001Prefab");
        GameObject canvas = Run.Find("MainCanvas");
        Run.Do("key Escape", "wait 0.5");
        // These use == so that Unity's object comparison counts the destroyed car and canvas as
        // null, though the references are still held.
        Assert.True(car == null);
        Assert.True(canvas == null);
        Assert.Null(Run.Find("Gyro Control"));
        Assert.Null(MyCarManager.Instance().CurrentCar);

        // Five seconds cover the reload; a single MainMenu shows that no second menu was left
        // behind.
        Run.Do("wait 5");
        Assert.False(Host.QuitRequested);
        Assert.True(Run.Shown("1001Prefab"));
        Assert.True(Run.Find("MainCanvas").GetComponent<Canvas>().enabled);
        Assert.Single(Object.FindObjectsOfType<MainMenu>());
        Assert.Equal("1001", MyCarManager.Instance().CurrentCar.CarId);
        Assert.Equal("ingame", LoadState.gameState);
    }
}
