/*
 * A hidden frame-rate readout that four fingers held on the screen for more than four seconds turn
 * on or off. While shown, it counts frames and, once at least a second of real time has passed,
 * divides them by that time to refresh the text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 实时显示FPS
/// </summary>
public class ShowFPS : MonoBehaviour
{
    /// <summary>
    /// 显示更新速率
    /// </summary>
    public Text fps;
    private float m_LastUpdateShowTime = 0f; //上一次更新帧率的时间;
    private float m_UpdateShowDeltaTime = 1f;//更新帧率的时间间隔;

    private int m_FrameCount = 0;//上次更新帧率以来的帧数;
    private float m_FPS = 0;

    private bool isShow = false;
    private bool isPress = false;
    private float countTime;
    private float pressDeltaTime = -1;
    void Start()
    {
        m_LastUpdateShowTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (Input.touchCount == 4)
        {
            // The time held keeps adding up until every finger lifts; -1 then blocks counting, so
            // one long hold toggles only once.
            if (countTime >= 0)
            {
                countTime += Time.deltaTime;
                isPress = true;
            }
            if (countTime > 4)
            {
                isShow = !isShow;
                fps.gameObject.SetActive(isShow);
                countTime = -1;
                // Counting starts afresh when the display turns on.
                m_FrameCount = 0;
                m_LastUpdateShowTime = Time.realtimeSinceStartup;
            }
        }
        // Lifting all fingers after a hold sets the counter to 0 so the next hold can toggle
        // again.
        if (Input.touchCount == 0&&isPress)
        {
            isPress = false;
            countTime = 0;
        }
        if (isShow == false)
        {
            return;
        }
        m_FrameCount++;
        if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
        {
            // For example, 58 frames over 1.02 seconds give about 56.9.
            m_FPS = m_FrameCount / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
            m_FrameCount = 0;
            m_LastUpdateShowTime = Time.realtimeSinceStartup;
        }
        fps.text = m_FPS + "";
    }
}
