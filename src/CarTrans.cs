/*
 * Touch control for the car view. One finger spins this object about the world Y axis, and two
 * fingers are compared with the touches saved on the previous frame. On the object named
 * InCarBall, a pinch scales the main camera's field of view. On the current car model's parent,
 * fingers sliding the same way orbit its parent around the camera; otherwise the pinch moves the
 * object along the camera line.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarTrans : MonoBehaviour {
    public static bool canControlCar = true;
    
    private EFingerOperation operation = EFingerOperation.none;
    private Touch oldTouch1; //上次触摸点1(手指1)
    private Touch oldTouch2; //上次触摸点2(手指2)
    public float scaleMin = 3.3f;
    public float scaleMax = 7f;
    public enum EFingerOperation
    {
        none,
        stretch,
        doubleMove,
        singleMove
    }

    // Update is called once per frame
    void Update()
    {
        if (canControlCar)
        {
            if (Input.touchCount <= 0)
                return;

            if (Input.touchCount == 1)
            {
                Touch t = Input.GetTouch(0);
                Vector2 delta = t.deltaPosition;
                if (this.name == "InCarBall")
                {
                    // InCarBall turns the opposite way to other objects; at 0.2 degree per pixel,
                    // a 50-pixel drag turns 10 degrees.
                    this.transform.Rotate(-Vector3.down * delta.x * 0.2f, Space.World);
                }else{
                	this.transform.Rotate(Vector3.down * delta.x * 0.2f, Space.World);
                }
            }
            if (Input.touchCount < 2)
                return;
            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);

            //第2点刚开始接触屏幕, 只记录，不做处理
            if (newTouch2.phase == TouchPhase.Began)
            {
                // Saving both touches when the second finger lands keeps the next comparison from
                // using positions from an earlier gesture.
                this.oldTouch2 = newTouch2;
                this.oldTouch1 = newTouch1;
                return;
            }

            //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型
            float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);

            float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);
            oldTouch1 = newTouch1;
            oldTouch2 = newTouch2;
            if (this.name == "InCarBall")
            {
                // Ratio is old/new: fingers spreading from 100 to 125 px give 0.8, so a FOV of 60
                // would become 48, then clamped to 50.
                SetIncarFOV(oldDistance / newDistance, 50, 60);
            }else if(this.name == MyCarManager.Instance().CurrentCar.CarModel.parent.name)
            {
                //不是incarball，就是base
                //滑动方向
                float alignment = Vector2.Dot(Input.GetTouch(0).deltaPosition.normalized, Input.GetTouch(1).deltaPosition.normalized);
                // A positive dot product means the fingers slide the same way.
                if (alignment > 0)
                {
                    this.Move();
                }
                else
                {
                    Car2CameraDis(oldDistance / newDistance, scaleMin, scaleMax);
                }
            } 
        }
    }
    //左右为空,前后为差值，包围视野之后是变化速度
    private void Car2CameraDis(float ratio, float min, float max)
    {
        // Scaling the camera-local position by the ratio moves the object along the line from the
        // camera. A result outside the open range (min, max) is discarded; for example, distance 5
        // with ratio 0.6 gives 3, below 3.3.
        Matrix4x4 worldToCamera = Camera.main.transform.worldToLocalMatrix;
        Vector3 vec = worldToCamera.MultiplyPoint(transform.position);
        vec *= ratio;
        vec = Camera.main.transform.TransformPoint(vec);
        float dis = Vector3.Distance(Camera.main.transform.position, vec);
        if (dis <= min || dis >= max)
        {
            return;
        }
        transform.position = vec;
    }

    //设置视野大小
    private void SetIncarFOV(float rate, float min, float max)
    {
        Camera.main.fieldOfView = Camera.main.fieldOfView * rate;
        Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, min, max);
    }

    //放大
    private void SetScale(float scaleFactor)
    {
        Vector3 vec = gameObject.transform.localScale;
        Vector3 targetVec = new Vector3(vec.x + scaleFactor, vec.y + scaleFactor, vec.z + scaleFactor);
        if (targetVec.x > 0.8f && targetVec.y > 0.8f && targetVec.z > 0.8f && targetVec.x < 1.5f && targetVec.y < 1.5f && targetVec.z < 1.5f)
        {
            transform.localScale = targetVec;
        }
    }
    //移动
    private void Move()
    {
        // One degree of orbit per 30 pixels of the first finger's drag; the reset then cancels the
        // rotation RotateAround adds, leaving only the position change.
        transform.parent.RotateAround(Camera.main.transform.position, Camera.main.transform.right, -Input.GetTouch(0).deltaPosition.y / 30f);
        transform.parent.RotateAround(Camera.main.transform.position, Camera.main.transform.up, Input.GetTouch(0).deltaPosition.x / 30f);
        transform.parent.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }
 
}
