using UnityEngine;

/// <summary>
/// The speed, endurance and braking tests. RunState is 0 when stopped, 1 while braking and 2
/// while driving forward. Update drives DriveCar's read-outs from DriveCar's curves: the car speeds
/// up along the speed curve to top speed, then runs on evenly with the time held at maxSpeedTime;
/// braking slows it down to a stop over the brake-distance curve's length, the time going on past
/// maxSpeedTime, where the speed curve falls.
/// </summary>
public class DriveComponent : BaseComponent
{
    public int RunState = 0;
    private DriveCar driveCar;
    private CalibrationCar calibrationCar;
    private float currentTime;
    private float brakeTime;
    private float brakeVelocity;
    // A stop sends the car home once the menu has done with the click (MainMenu.canClick), so a
    // drive that the click starts keeps the car out rather than record the drive position as the
    // pose to come back to.
    private bool homePending;

    public DriveComponent()
    {
        componentType = COMPONENT_TYPE.DriveComponent;
    }

    public override void InitComponent()
    {
        base.InitComponent();
        driveCar = GameObject.FindObjectOfType<DriveCar>();
        calibrationCar = owner.CarModel.parent.GetComponent<CalibrationCar>();
    }

    /// <summary>
    /// 1 starts driving forward from a stop; -1 brakes the running car.
    /// </summary>
    public void TestDriveCar(int accelerateOrDecelerate)
    {
        ModelComponent model = owner.GetComponent<ModelComponent>();
        if (accelerateOrDecelerate == 1)
        {
            RunState = 2;
            currentTime = 0;
            model.Road.gameObject.SetActive(true);
            driveCar.transform.localScale = Vector3.one;
            driveCar.SetBreakUIActive(false);
            if (!homePending)
            {
                calibrationCar.MoveCar(true);
            }
            homePending = false;
        }
        else if (accelerateOrDecelerate == -1)
        {
            RunState = 1;
            brakeTime = 0;
            brakeVelocity = Velocity();
            driveCar.SetBreakUIActive(true);
        }
        AudioManager.Instance().PlaySingleAudio(AudioName.CarEngine, true);
    }

    public void StopDriveCar()
    {
        RunState = 0;
        owner.GetComponent<ModelComponent>().Road.gameObject.SetActive(false);
        driveCar.SetBreakUIActive(false);
        driveCar.transform.localScale = Vector3.zero;
        AudioManager.Instance().StopSingleAudio();
        homePending = true;
    }

    public override void Update()
    {
        base.Update();
        if (homePending && MainMenu.canClick)
        {
            homePending = false;
            calibrationCar.MoveCar(false);
        }
        if (RunState == 2)
        {
            currentTime = Mathf.Min(currentTime + Time.deltaTime, driveCar.maxSpeedTime);
            driveCar.RefreshData(currentTime < driveCar.maxSpeedTime ? 1 : 0, currentTime, Velocity());
        }
        else if (RunState == 1)
        {
            float brakeLength = driveCar.brakeDis.keys[driveCar.brakeDis.keys.Length - 1].time;
            brakeTime = Mathf.Min(brakeTime + Time.deltaTime, brakeLength);
            float velocity = brakeVelocity * (1 - brakeTime / brakeLength);
            driveCar.RefreshData(-1, driveCar.maxSpeedTime + brakeTime, velocity);
            if (brakeTime >= brakeLength)
            {
                RunState = 0;
                AudioManager.Instance().StopSingleAudio();
                return;
            }
        }
        if (RunState != 0 && !AudioManager.Instance().CurrentClipIsPlaying())
        {
            AudioManager.Instance().PlaySingleAudio(AudioName.CarEngine, true);
        }
    }

    private float Velocity()
    {
        return driveCar.speed.Evaluate(currentTime);
    }
}
