using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Captures the screen, with FaceManager's share objects shown for it, into the share window.
/// </summary>
public class ShareDemo : MonoBehaviour
{
    public IEnumerator CaptureBeforeEditor()
    {
        FaceManager face = FaceManager.instance.GetComponent<FaceManager>();
        face.ShowOrNot(true);
        yield return new WaitForEndOfFrame();
        Texture2D shot = new Texture2D(Screen.width, Screen.height);
        shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        shot.Apply();
        face.ShowOrNot(false);
        UImanager.Instance().windowShare.GetComponentInChildren<RawImage>().texture = shot;
    }
}
