/*
 * Exercises the test menu's drive modes through the current car's DriveComponent. Its RunState
 * reads 2 while driving, 1 while braking and 0 when stopped. Acceleration raises the speed
 * read-out to 100 and moves the tachometer pointer, deceleration brakes to zero over a shown
 * braking point, endurance keeps driving until another button stops it, and the wind tunnel shows
 * around the car. Starts and stops are logged with "1" or "0", and leaving the test menu puts the
 * car's base back at the origin.
 */
using UnityEngine;
using Xunit;

public class DriveTests
{
    const string Test = "MainCanvas/Test/";
    const string Car = "1001Prefab/base/CarModel/";

    /// <summary>
    /// Looks the component up on whichever car MyCarManager holds now, so it follows a change of
    /// car.
    /// </summary>
    static DriveComponent Drive()
    {
        return MyCarManager.Instance().CurrentCar.GetComponent<DriveComponent>();
    }

    /// <summary>
    /// Each test starts from a shown car with the test menu open; the wait lets the menu finish
    /// opening before its buttons are clicked.
    /// </summary>
    static void OpenTestMenu()
    {
        Run.ShowCar();
        Run.Do("click " + Ui.Menu + "btnTest", "wait 2");
    }

    [Fact]
    public void AccelerationDrivesTheReadOutsToTopSpeedAndDecelerationBrakesToAStop()
    {
        OpenTestMenu();
        Run.Do("click " + Test + "btnSecondAccelerateSpeedTest", "wait 2");
        Assert.Equal(2, Drive().RunState);
        Assert.True(Run.Shown(Car + "Road"));
        Assert.True(Ui.Open("MainCanvas/TestPanel"));
        // Two seconds in, the speed must be between 1 and 99, so moving but not yet at top speed;
        // both panels must show the same number.
        int early = int.Parse(Run.Text("MainCanvas/TestPanel/MessagePanel/Speed"));
        Assert.InRange(early, 1, 99);
        Assert.Equal(Run.Text("MainCanvas/TestPanel/MessagePanel/Speed"), Run.Text("MainCanvas/TestPanel/InstrumentPanel/Speed"));
        Assert.NotEqual(Vector3.zero, Run.Find("MainCanvas/TestPanel/InstrumentPanel/Pointer").transform.localEulerAngles);
        AudioSource engine = Run.Find("AudioSourceSingle").GetComponent<AudioSource>();
        Assert.Equal(AudioName.CarEngine, engine.clip.name);
        // The engine clip must loop on the single audio source while the drive lasts.
        Assert.True(engine.isPlaying && engine.loop);
        Assert.True(Ui.Logged("accelerate_test", "1"));

        // Eight more seconds reach top speed; RunState stays 2, so the car holds 100 rather than
        // stopping.
        Run.Do("wait 8");
        Assert.Equal("100", Run.Text("MainCanvas/TestPanel/MessagePanel/Speed"));
        Assert.Equal(2, Drive().RunState);
        Transform pointer = Run.Find("MainCanvas/TestPanel/InstrumentPanel/Pointer").transform;
        // At 100 the pointer's local z angle is 240; after braking to 0 it is expected at 120, so
        // the dial spans 120 degrees between these speeds.
        Assert.Equal(240f, pointer.localEulerAngles.z, 1);

        // Deceleration from a running acceleration switches state to 1, shows the brake point and
        // logs the acceleration's end.
        Run.Do("click " + Test + "btnSecondDecelerateSpeedTest", "wait 1");
        Assert.Equal(1, Drive().RunState);
        Assert.True(Run.Shown(Car + "Road/BrakePoint"));
        Assert.True(Ui.Logged("accelerate_test", "0"));
        Assert.True(Ui.Logged("decelerate_test", "1"));
        Run.Do("wait 3");
        // Three seconds of braking bring the speed to 0 and record a stopping distance of 38.5m.
        Assert.Equal(0, Drive().RunState);
        Assert.Equal("0", Run.Text("MainCanvas/TestPanel/MessagePanel/Speed"));
        Assert.Equal("38.5m", Run.Text("MainCanvas/TestPanel/MessagePanel/Dis"));
        // The tachometer pointer falls back with the speed.
        Assert.Equal(120f, pointer.localEulerAngles.z, 1);

        // Another first-level button stops the test and puts the car back.
        Run.Do("click " + Ui.Menu + "btnPrice", "wait 3");
        Assert.False(Run.Shown(Car + "Road"));
        Assert.False(Ui.Open("MainCanvas/TestPanel"));
        // The switch to another menu also logs the deceleration's end.
        Assert.True(Ui.Logged("decelerate_test", "0"));
        Assert.Equal(Vector3.zero, Run.Find("1001Prefab/base").transform.localPosition);
    }

    [Fact]
    public void EnduranceDrivesOnUntilAnotherButtonStopsIt()
    {
        OpenTestMenu();
        Run.Do("click " + Test + "btnSecondEnduranceMileage", "wait 1");
        Assert.Equal(2, Drive().RunState);
        Assert.True(Ui.Logged("mileage_test", "1"));
        // A second click on the running endurance button keeps RunState at 2 rather than toggling
        // it off.
        Run.Do("click " + Test + "btnSecondEnduranceMileage", "wait 1");
        Assert.Equal(2, Drive().RunState);

        // Starting the wind tunnel ends endurance: the state drops to 0 and the mileage end is
        // logged.
        Run.Do("click " + Test + "btnSecondWindTunnelTest", "wait 1");
        Assert.Equal(0, Drive().RunState);
        Assert.True(Ui.Logged("mileage_test", "0"));
        Assert.True(Run.Shown(Car + "WindTunnel"));
    }

    [Fact]
    public void SwitchingFromOneDriveToAnotherStillBringsTheCarBack()
    {
        OpenTestMenu();
        // Endurance followed at once by acceleration leaves state 2; leaving the test menu must
        // still zero the base after two drives in a row.
        Run.Do("click " + Test + "btnSecondEnduranceMileage", "wait 1", "click " + Test + "btnSecondAccelerateSpeedTest", "wait 1");
        Assert.Equal(2, Drive().RunState);
        Run.Do("click " + Ui.Menu + "btnTest", "wait 3");
        Assert.Equal(Vector3.zero, Run.Find("1001Prefab/base").transform.localPosition);
    }

    [Fact]
    public void WindTunnelShowsAndHidesAroundTheCar()
    {
        OpenTestMenu();
        Assert.False(Run.Shown(Car + "WindTunnel"));
        Run.Do("click " + Test + "btnSecondWindTunnelTest", "wait 1");
        Assert.True(Run.Shown(Car + "WindTunnel"));
        // canCarClickAni is false while the tunnel is up.
        Assert.False(MyCarManager.Instance().CurrentCar.canCarClickAni);
        Assert.True(Ui.Logged("wind_tunnel_test", "1"));

        // Switching to acceleration closes the tunnel and starts the drive.
        Run.Do("click " + Test + "btnSecondAccelerateSpeedTest", "wait 1");
        Assert.False(Run.Shown(Car + "WindTunnel"));
        Assert.True(Ui.Logged("wind_tunnel_test", "0"));
        Assert.Equal(2, Drive().RunState);
        // The selection moves from the tunnel button to the acceleration button.
        Assert.False(Ui.Selected(Test + "btnSecondWindTunnelTest"));
        Assert.True(Ui.Selected(Test + "btnSecondAccelerateSpeedTest"));
    }

    [Fact]
    public void DecelerationStartsOnlyFromARunningAcceleration()
    {
        OpenTestMenu();
        // With nothing running, deceleration leaves the car stopped, the button unselected and no
        // start logged.
        Run.Do("click " + Test + "btnSecondDecelerateSpeedTest", "wait 1");
        Assert.Equal(0, Drive().RunState);
        Assert.False(Ui.Selected(Test + "btnSecondDecelerateSpeedTest"));
        Assert.False(Ui.Logged("decelerate_test", "1"));
    }

    [Fact]
    public void RepeatingARunningAccelerationChangesNothing()
    {
        OpenTestMenu();
        Run.Do("click " + Test + "btnSecondAccelerateSpeedTest", "wait 1");
        string speed = Run.Text("MainCanvas/TestPanel/MessagePanel/Speed");
        // A second click on a running acceleration leaves it selected and running, and the speed
        // keeps rising rather than starting over.
        Run.Do("click " + Test + "btnSecondAccelerateSpeedTest", "wait 1");
        Assert.Equal(2, Drive().RunState);
        Assert.True(Ui.Selected(Test + "btnSecondAccelerateSpeedTest"));
        Assert.True(int.Parse(Run.Text("MainCanvas/TestPanel/MessagePanel/Speed")) > int.Parse(speed));
    }
}
