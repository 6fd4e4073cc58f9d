/*
 * Checks gestures sent as "touch" script lines. Each point is written "x,y", and a moved point
 * adds its delta as ":dx,dy". A bare "touch" comes before each new gesture. Outside the car, one
 * finger turns the car base and two fingers zoom or pan it. Inside, one finger turns the view ball
 * and a pinch sets the field of view. Two fingers move the gyro, and a four-finger hold toggles
 * the FPS text.
 */
using UnityEngine;
using Xunit;

public class TouchTests
{
    /// <summary>
    /// Two fingers from left and right move apart (step > 0) or together, frame by frame.
    /// </summary>
    static void Pinch(float left, float right, float step, int frames)
    {
        Run.Do("touch", "touch " + left + ",500 " + right + ",500");
        for (int i = 1; i <= frames; i++)
        {
            // In frame i the fingers sit at left - i*step and right + i*step. For example,
            // Pinch(380, 620, -10, 10) ends with the fingers at 480 and 520, moving 20 px closer
            // each frame.
            Run.Do("touch " + (left - i * step) + ",500:" + (-step) + ",0 " + (right + i * step) + ",500:" + step + ",0");
        }
    }

    [Fact]
    public void OneFingerTurnsTheCarAndTwoFingersZoomOrPanIt()
    {
        Run.ShowCar();
        Transform carBase = Run.Find("1001Prefab/base").transform;
        Run.Do("touch 500,500", "touch 500,500:50,0");
        // A 50 px drag to the right turns the base by -10 degrees, which eulerAngles reports as
        // 350.
        Assert.Equal(350f, carBase.eulerAngles.y, 2);

        float distance = Vector3.Distance(Camera.main.transform.position, carBase.position);
        Run.Do("touch", "touch 400,500 600,500", "touch 380,500:-20,0 620,500:20,0");
        Assert.True(Vector3.Distance(Camera.main.transform.position, carBase.position) < distance);
        float near = Vector3.Distance(Camera.main.transform.position, carBase.position);
        Pinch(380, 620, -10, 10);
        // Pinching in moves the camera back past its earlier distance, but never beyond 7 units.
        Assert.InRange(Vector3.Distance(Camera.main.transform.position, carBase.position), near + 0.01f, 7f);

        Transform car = Run.Find("1001Prefab").transform;
        Vector3 before = car.position;
        Run.Do("touch", "touch 400,500 600,500", "touch 400,500:60,0 600,500:60,0");
        Assert.NotEqual(before, car.position);
        // Panning moves the car prefab without rotating it.
        Assert.Equal(Quaternion.identity, car.localRotation);
    }

    [Fact]
    public void InsideOneFingerTurnsTheViewAndAPinchSetsTheFieldOfViewWithinItsRange()
    {
        Run.ShowCar();
        Transform ball = Run.Find("Gyro Control/InCarBall").transform;
        Run.Do("touch 500,500", "touch 500,500:50,0");
        // Inside the car, the same drag turns the view ball by +10 degrees, the opposite way to
        // the car base.
        Assert.Equal(10f, ball.eulerAngles.y, 2);
        // The fingers spread 100 px a frame for 30 frames; the main camera's field of view ends at
        // 50, and the InCarView camera reads 70.
        Pinch(400, 600, 50, 30);
        Assert.Equal(50f, Camera.main.fieldOfView, 2);
        Camera view = Run.Find("InCarView/Camera").GetComponent<Camera>();
        Assert.Equal(70f, view.fieldOfView, 2);
    }

    [Fact]
    public void TwoFingersMoveTheGyroAndFourFingersForFourSecondsToggleTheFps()
    {
        Run.ShowCar();
        Transform gyro = Run.Find("Gyro Control").transform;
        Run.Do("touch 400,500 600,500", "touch 400,500:100,0 600,500:100,0");
        // A 100 px drag of both fingers moves the gyro to x = -0.1.
        Assert.Equal(-0.1f, gyro.position.x, 3);

        // A four-finger hold is not enough after 3 seconds but shows FPS after 4.5; holding
        // another 4.5 seconds hides it again.
        Run.Do("touch", "touch 1,1 2,2 3,3 4,4", "wait 3");
        Assert.False(Run.Shown("MainCanvas/FPS"));
        Run.Do("wait 1.5");
        Assert.True(Run.Shown("MainCanvas/FPS"));
        Run.Do("wait 2");
        Assert.NotEqual(string.Empty, Run.Text("MainCanvas/FPS"));
        Run.Do("touch", "touch 1,1 2,2 3,3 4,4", "wait 4.5");
        Assert.False(Run.Shown("MainCanvas/FPS"));
    }
}
