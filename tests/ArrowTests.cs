/*
 * Checks two controls of the car view. The arrow appears once the camera turns away from the car,
 * and clicking it steers the car back in front. The reset button blocks car control behind a
 * placing prompt until touches place the car again.
 */
using UnityEngine;
using Xunit;

public class ArrowTests
{
    [Fact]
    public void WhenTheCarLeavesTheViewTheArrowBringsItBack()
    {
        Run.ShowCar();
        Assert.False(Run.Shown("MainCanvas/arrow"));
        // Turning the camera half round puts the car behind it, so after a short wait the arrow
        // must show.
        Camera.main.transform.Rotate(0, 180, 0);
        Run.Do("wait 0.2");
        Assert.True(Run.Shown("MainCanvas/arrow"));

        // After the click and its move, CamFront lies within 0.01 of the car and the arrow hides
        // again.
        Run.Do("click MainCanvas/arrow", "wait 1.5");
        Vector3 front = Camera.main.transform.Find("CamFront").position;
        Assert.True(Vector3.Distance(front, Run.Find("1001Prefab").transform.position) < 0.01f);
        Assert.False(Run.Shown("MainCanvas/arrow"));
    }

    [Fact]
    public void ResetShowsThePlacingPromptAndStopsCarControlUntilTheCarIsPlaced()
    {
        Run.ShowCar();
        Run.Do("click MainCanvas/resetcar");
        Assert.Equal("请点击屏幕来放置车辆", Run.Text("MainCanvas/resetcarText"));
        Assert.False(CarTrans.canControlCar);
        // These touches place the car; only after them is the prompt emptied and control given
        // back.
        Run.Do("touch 500,500", "touch 500,500:50,0", "touch");
        Assert.Equal(string.Empty, Run.Text("MainCanvas/resetcarText"));
        Assert.True(CarTrans.canControlCar);
    }
}
