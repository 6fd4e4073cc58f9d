/*
 * With two or more touches, moves obj in its own x–y plane by the first touch's drag, x reversed,
 * at 0.001 units per pixel.
 */
using UnityEngine;

public class MoveAndScoll : MonoBehaviour {

	public GameObject obj;

	Vector3 touchDelta;

	// Update is called once per frame
	void Update () {
		if (Input.touchCount >= 2)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				touchDelta = Input.GetTouch(0).deltaPosition;


				obj.transform.Translate(touchDelta.x * -0.001f, touchDelta.y * 0.001f, 0);
				Debug.Log(obj.transform.position);

				Debug.Log(Vector3.Distance(Camera.main.transform.position, obj.transform.position));
			}
		}
	}
}
