/*
 * Shows a shared UI arrow while this object's renderer is out of every camera's view and hides it
 * when the renderer becomes visible or the object is destroyed. Init must run first; until it
 * finds the arrow, the visibility callbacks do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArrowEnable : MonoBehaviour
{
    public GameObject arrow = null;
    private Transform hitCubeParent;
    public bool active = true;

    public void Init()
    {
        // If no object with this name exists, reading transform from the null Find result throws.
        hitCubeParent = GameObject.Find(GlobalControl.CAR_ID + "Prefab").transform;
        arrow = UImanager.Instance().mainCanvas.transform.Find("arrow").gameObject;
        arrow.SetActive(false);
    }

    private void OnBecameVisible()
    {
        if(!active || arrow == null)
        {
            return;
        }
        arrow.SetActive(false);
    }
    private void OnBecameInvisible()
    {
        if (!active || arrow == null)
        {
            return;
        }
        // The arrow is shown only while the parent object is active in itself.
        if (transform.parent.gameObject.activeSelf.Equals(true) && hitCubeParent != null)
        {
            arrow.SetActive(true);
        }
    }

    public void OnDestroy()
    {
        if (arrow != null)
        {
            arrow.SetActive(false);
        }
    }

    public void Off()
    {
        // Off leaves active unchanged, while Open sets it true. Both need at least two Image
        // components under the arrow, inactive ones included.
        Image[] images = arrow.GetComponentsInChildren<Image>(true);
        images[0].enabled = false;
        images[1].enabled = false;
    }

    public void Open()
    {
        active = true;
        Image[] images = arrow.GetComponentsInChildren<Image>(true);
        images[0].enabled = true;
        images[1].enabled = true;
    }
}
