/*
 * Drives a braking display: the speed needle, the speed and time labels, and the brake lines and
 * distance text on the current car's road. Init must run first to find these objects. RefreshData
 * is fed a phase, a time and a velocity; it keeps the brake point on the hub while accelerating
 * and pushes it forward while braking. It also stores the time past maxSpeedTime, which Update
 * uses each frame to redraw the lines and distance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DriveCar : MonoBehaviour {
	Transform road;
    Transform hubPoint;
    Transform brakePoint;
    Transform middlePoint;
    Transform disText;
    Transform disText_2;

    public float startAngle;
    public float totalTurnAngle;
    public float maxSpeed_displayedData;
    public float maxSpeedTime;
    public float breakPointMoveRatio;
    public float roadMoveRatio;
    public AnimationCurve speed;
    public AnimationCurve tachometer;
    public AnimationCurve brakeDis;

    float breakTime;

    public void Init()
    {
		road = MyCarManager.Instance().CurrentCar.GetComponent<ModelComponent>().Road;
        hubPoint = road.Find("HubPoint");
        brakePoint = road.Find("BrakePoint");
        middlePoint = road.Find("MiddlePoint");
        disText = road.Find("Dis");
        disText_2 = transform.Find("MessagePanel/Dis");
    }

    //显示转速表
    public void TachometerPointer(float currentTime)
    {
        // Needle angle follows speed relative to the speed at maxSpeedTime: with startAngle 120,
        // totalTurnAngle 240 and half speed, the angle is 0.
        float ratio = speed.Evaluate(currentTime) / speed.Evaluate(maxSpeedTime);
        transform.Find("InstrumentPanel/Pointer").localEulerAngles = new Vector3(0, 0, startAngle - ratio * totalTurnAngle);
    }

    //刷新两条线
    public void ResetMiddlePoint()
    {
        middlePoint.localPosition = new Vector3(hubPoint.localPosition.x, middlePoint.localPosition.y, middlePoint.localPosition.z);
    }


    //刷新显示数据accelerateOrDecelerate1 加速,-1 减速,0 匀速
    public void RefreshData(int accelerateOrDecelerate, float currentTime, float currentVelocity)
    {
        //转速表
        TachometerPointer(currentTime);

        // Converts velocity to a fraction of the curve's top speed and scales it to
        // maxSpeed_displayedData.
        string speedText = Tool.Instance().LimitFloatDigit(3, 0, currentVelocity / speed.Evaluate(maxSpeedTime) * maxSpeed_displayedData);
        transform.Find("MessagePanel/Speed").GetComponent<Text>().text = speedText;
        transform.Find("InstrumentPanel/Speed").GetComponent<Text>().text = speedText;
        if (accelerateOrDecelerate == 1)
        {
            transform.Find("MessagePanel/Time").gameObject.SetActive(breakPointMoveRatio > 0);
            transform.Find("MessagePanel/Time").GetComponent<Text>().text = Tool.Instance().LimitFloatDigit(2,1,currentTime);
            // While accelerating, the brake point tracks the hub, so the braking distance starts
            // from zero.
            brakePoint.position = hubPoint.position;
        }
        else if (accelerateOrDecelerate == -1)
        {
            transform.Find("MessagePanel/Time").gameObject.SetActive(false);
            // Each braking call moves the brake point forward in local x by velocity divided by
            // breakPointMoveRatio.
            brakePoint.localPosition += new Vector3(currentVelocity / breakPointMoveRatio, 0, 0);
        }
        else
        {
            transform.Find("MessagePanel/Time").GetComponent<Text>().text = Tool.Instance().LimitFloatDigit(2, 1, currentTime);
            
        }

        // A time of zero keeps the previous breakTime, so the last distance stays shown.
        if (currentTime != 0) {
            breakTime = currentTime - maxSpeedTime;
        }

    }

    //刷新刹车线
    public void BrakeLine(float value)
    {
        if (transform.localScale == Vector3.zero) return;
        //两条直线
        if (middlePoint.localPosition.x >= 0)
        {
            // A midpoint at or to the right of 0 is pinned to 0; otherwise it sits halfway between
            // the brake point and the hub.
            middlePoint.localPosition = new Vector3(0, middlePoint.localPosition.y, middlePoint.localPosition.z);
        }else{
            middlePoint.localPosition = new Vector3((brakePoint.localPosition.x + hubPoint.localPosition.x) / 2f, middlePoint.localPosition.y, middlePoint.localPosition.z);
        }

        //线 
        //短的
        middlePoint.localPosition -= new Vector3(.25f, 0, 0);
        // The midpoint shifts 0.25 left for the short line's end, and later 0.25 right of center
        // for the other line's start, before being restored. This leaves a gap around the distance
        // text, which sits at the unshifted midpoint.
        hubPoint.GetChild(0).GetComponent<LineRenderer>().SetPosition(0, hubPoint.Find("Line").position);
        hubPoint.GetChild(0).GetComponent<LineRenderer>().SetPosition(1, middlePoint.position);
        //长的
        brakePoint.GetComponent<LineRenderer>().SetPosition(0, brakePoint.position);
        brakePoint.GetComponent<LineRenderer>().SetPosition(1, brakePoint.GetChild(0).GetChild(0).position);
        middlePoint.localPosition += new Vector3(.25f, 0, 0);

        //距离
        disText.position = middlePoint.position;
        // Distance comes from the brakeDis curve at breakTime and is shown both on the road and on
        // the panel.
        string dis = Tool.Instance().LimitFloatDigit(2,1, brakeDis.Evaluate(value)) + "m";
        disText.GetComponent<TextMesh>().text = dis;
        disText_2.GetComponent<Text>().text = dis;

        //线
        middlePoint.localPosition += new Vector3(.25f, 0, 0);
        brakePoint.GetChild(0).GetComponent<LineRenderer>().SetPosition(0, middlePoint.position);
        brakePoint.GetChild(0).GetComponent<LineRenderer>().SetPosition(1, brakePoint.Find("Line").position);
        hubPoint.GetComponent<LineRenderer>().SetPosition(0, hubPoint.position);
        hubPoint.GetComponent<LineRenderer>().SetPosition(1, hubPoint.GetChild(0).GetChild(0).position);
        middlePoint.localPosition -= new Vector3(.25f, 0, 0);
    }


    //设置刹车ui状态
    public void SetBreakUIActive(bool isActive){
        // Putting the brake point back on the hub before toggling means a new run starts at zero
        // distance.
        brakePoint.position = hubPoint.position;
        brakePoint.gameObject.SetActive(isActive);
        hubPoint.gameObject.SetActive(isActive);
        disText.gameObject.SetActive(isActive);
        disText_2.gameObject.SetActive(isActive);
    }

    void Update()
    {
        BrakeLine(breakTime);
    }

}
