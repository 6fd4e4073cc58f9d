/*
 * Extension that returns a transform to local identity: zero position and rotation, and unit
 * scale.
 */
using UnityEngine;

public static class TransformExtension {
    /// <summary>
    /// 重置局部坐标系
    /// </summary>
    public static void ResetLocalTransform(this Transform transform) {
        Vector3 tmp = Vector3.zero;
        transform.localPosition = tmp;
        transform.localEulerAngles = tmp;
        tmp.x = tmp.y = tmp.z = 1;
        transform.localScale = tmp;
    }
}
