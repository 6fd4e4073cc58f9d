/*
 * Touch control for a ball: one finger rotates it, and two fingers pinch to change the field of
 * view of carobj's Camera within 10 degrees of its starting value. Start saves that starting FOV.
 * Update compares the current touches with the saved ones and writes the step and the FOV values
 * into te's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarTransBall : MonoBehaviour {
    public static bool canControlCar = true;
    public GameObject carobj;



    private Touch oldTouch1; //上次触摸点1(手指1)
    private Touch oldTouch2; //上次触摸点2(手指2)
    private float originalView;



    public GameObject te;


    // Use this for initialization
    void Start()
    {
        originalView = carobj.GetComponent<Camera>().fieldOfView;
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

                // Horizontal drag yaws about world down and vertical drag pitches about world
                // right, each at 0.2 degree per pixel.
                this.transform.Rotate(Vector3.down * delta.x * 0.2f, Space.World);
                this.transform.Rotate(Vector3.right * delta.y * 0.2f, Space.World);
            }
            if (Input.touchCount < 2)
                return;
                Touch newTouch1 = Input.GetTouch(0);
                Touch newTouch2 = Input.GetTouch(1);

                //第2点刚开始接触屏幕, 只记录，不做处理
                if (newTouch2.phase == TouchPhase.Began)
                {
                    this.oldTouch2 = newTouch2;
                    this.oldTouch1 = newTouch1;
                    return;
                }

                //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型
                float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
                float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

                //两个距离之差，为正表示放大手势， 为负表示缩小手势
                float offset = newDistance - oldDistance;

                // Every 200 px of added finger spread widens the FOV by 1 degree.
                float fovStep = offset / 200;

                te.GetComponent<Text>().text = fovStep +"\n";

                float currentview = carobj.GetComponent<Camera>().fieldOfView;
                te.GetComponent<Text>().text += currentview + "\n";

                

                // If the step would leave the ±10 band, the FOV jumps to the band edge in the
                // step's direction: with original 60, current 69.5 and step 1, it becomes 70.
                if (Mathf.Abs(originalView - (currentview + fovStep)) > 10)
                {
                    if (fovStep>0)
                    {
                        currentview = originalView + 10;
                    }
                    else
                    {
                        currentview = originalView - 10;
                    }
                }
                else
                {
                    currentview += fovStep;
                }

                te.GetComponent<Text>().text += currentview + "\n";

                carobj.GetComponent<Camera>().fieldOfView = currentview;

                
                // Saved touches are updated only after a full pinch step, ready for the next
                // frame.
                oldTouch1 = newTouch1;
                oldTouch2 = newTouch2;
        }
    }
}
