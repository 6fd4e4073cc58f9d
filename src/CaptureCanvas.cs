using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the reference resolution to the current screen on each enable, so this canvas scales at 1:1
/// with the screen.
/// </summary>
public class CaptureCanvas : MonoBehaviour {

	void OnEnable () {
        GetComponent<CanvasScaler>().referenceResolution = new Vector2(Screen.width, Screen.height);
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
