/*
 * Shows the device camera feed full-screen on a quad viewed by a child orthographic camera. Start
 * and every Update set the camera's orthographic size to half the screen height and scale the quad
 * to the screen in pixels, so one world unit covers one pixel. A 1080x1920 screen gives size 960
 * and a 1080x1920 quad. CallCamera asks for webcam permission and plays the first device into the
 * quad's material, and OnDestroy stops it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class STMyCam : MonoBehaviour
{
    WebCamTexture camTexture;
    CanvasScaler CanScaler;
    Camera cam;
    public GameObject img;

    void Start()
    {
        cam = GetComponentInChildren<Camera>();
        cam.orthographicSize = Screen.height / 2f;
        img.transform.localEulerAngles = new Vector3(0, 0, 0);
        StartCoroutine(CallCamera());

        img.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
    }


    IEnumerator CallCamera()
    {
        // Waits for the permission prompt; if access is refused, no texture is created and the
        // quad keeps its material.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            // An earlier texture is stopped before a new one replaces it.
            if (camTexture != null)
            {
                camTexture.Stop();
            }
            WebCamDevice[] devices = WebCamTexture.devices;
            if (devices.Length > 0)
            {
                // The screen size is only a requested resolution; the device may deliver another.
                camTexture = new WebCamTexture(devices[0].name, Screen.width, Screen.height);
                img.GetComponent<MeshRenderer>().material.mainTexture = camTexture;
                camTexture.Play();
            }
        }
    }

    void Update()
    {
        // Applied every frame so the quad and camera follow resolution changes.
        img.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
        cam.orthographicSize = Screen.height / 2f;
        // Only the two portrait orientations set the rotation; landscape keeps whatever rotation
        // was set last.
        if (Screen.orientation == ScreenOrientation.Portrait)
        {
            img.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            img.transform.localEulerAngles = new Vector3(0, 0, 180);
        }
    }

    void OnDestroy()
    {
        if (camTexture != null)
        {
            camTexture.Stop();
        }
    }
}
