/*
 * Quits the application when this UI element is clicked; in the editor Application.Quit does
 * nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AppQuit : MonoBehaviour, IPointerClickHandler {

	void Start () {
	
	}


    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData)
    {
        Application.Quit();
    }
    #endregion

}
