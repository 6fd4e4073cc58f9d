/*
 * Pulses the aniMg image and, when clicked, tweens the current car's prefab to the main camera's
 * CamFront point. Init must run first: it finds the prefab named by CAR_ID plus "Prefab" and
 * starts the pulse, and until then clicks do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Arrow : MonoBehaviour, IPointerClickHandler 
{
    Transform hitCubeParent;
    public GameObject aniMg;

	public void Init()
	{
		hitCubeParent = GameObject.Find (GlobalControl.CAR_ID+"Prefab").transform;
		ImgAnimation ();
	}
    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        if (hitCubeParent != null)
        {
            iTween.MoveTo(
                   hitCubeParent.gameObject,
                   iTween.Hash(
                           "position", Camera.main.transform.Find("CamFront").position
                       )
                 );
        }
    }
    #endregion

    private void ImgAnimation()
    {
        // Scales to 1.2 and back, one second each way, looping forever.
        iTween.ScaleTo(aniMg, 
            iTween.Hash(
            "scale", Vector3.one*1.2f, 
            "looptype", iTween.LoopType.pingPong, 
            "time", 1, 
            "easetype", iTween.EaseType.linear)
            );
    }

}
