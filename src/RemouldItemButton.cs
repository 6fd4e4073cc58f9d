/*
 * Handles one entry of a modification list: a click marks it as the only selected entry among the
 * registered buttons, applies a wheel or window change to the current car, plays a sound, scrolls
 * the hub list to it and reports its name. A coroutine slides the clicked entry's Select/Info
 * child up, holds it three seconds and slides it back. Init must run first, since it registers the
 * button and attaches the click handler.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class RemouldItemButton : MonoBehaviour {
    #region 基础变量
    public ERemouldType type { get; set; }

    public Image screenShotImage;

    private Vector3 CAR_scenePos;
    private Vector3 CAR_sceneScale;
    private Quaternion CAR_sceneRotation;

    private Transform mainCamera;

    public Transform carPos;

    [Range(0.001f, 1f)]
    public float AlphaSpeed = 0.1f;

    [Range(0.0f, 1f)]
    public float rotateSpeed = 0.1f;

    [Range(0.0f, 1f)]
    public float waitTime;

    /// <summary>
    /// Whose Select/Info child the name coroutine moves; Init sets it to this button so
    /// ShowDefaultItemName animates its own entry.
    /// </summary>
    private Transform currentSelect;
    #endregion

    #region 基础方法
    public void Init() {
        mainCamera = Camera.main.transform;
        RemouldMenu.list.Add(this);
        EventTriggerListenerForClick.Get(gameObject).onClick = OnClick;
        currentSelect = transform;
    }

    void Update() {
        
    }

    void OnDestroy() {
        // Keeps the shared list to live buttons, so OpenSign never touches a destroyed one.
        RemouldMenu.list.Remove(this);
    }

    private void OnPointUp(GameObject go)
    {
        
    }

    private void OnPointDown(GameObject go)
    {
        
    }


    public void OnClick(GameObject go) {
        OpenSign();
        // The string overloads matter because StopCoroutine by name only stops a coroutine started
        // by name; the old run is stopped before currentSelect changes so it cannot keep moving
        // the new target.
        StopCoroutine("ModifyNameActiveForSecond");
        currentSelect = go.transform;
        StartCoroutine("ModifyNameActiveForSecond");
        ChangeRemould();
        SoundManager.instance.PlayChangeWheel();
        (UImanager.Instance().BtnsDic[ButtonName.BtnHub] as BtnModifyBase).ScrollIntoView(go.transform.GetSiblingIndex());
        BackstageInteraction.Instance().ModifyHub(go.name);
    }

    public IEnumerator ModifyNameActiveForSecond() {
        float height = -10f;
        float delta = 5f;
        currentSelect.Find("Select/Info").gameObject.SetActive(true);
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);

        while (!MainMenu.canClick)
        {
            yield return 0;
        }

        // Steps of 5 from -10 stop only once height passes 41: eleven frames reach 45, so the snap
        // below pulls it back to 41; the descent likewise overshoots to -14 before snapping to
        // -10.
        while (height < 41)
        {
            currentSelect.Find("Select/Info").localPosition += new Vector3(0, delta, 0);
            height += delta;
            yield return 0;
        }

        height = 41;
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);

        yield return new WaitForSeconds(3);

        while (height > -10f)
        {
            currentSelect.Find("Select/Info").localPosition -= new Vector3(0, delta, 0);
            height -= delta;
            yield return 0;
        }

        height = -10;
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);
        currentSelect.Find("Select/Info").gameObject.SetActive(false);
    }

    public void ShowDefaultItemName()
    {
        StopCoroutine("ModifyNameActiveForSecond");
        StartCoroutine("ModifyNameActiveForSecond");
    }

    private void ChangeRemould() {
        switch (type) {
            case ERemouldType.Wheel:
                // The wheel index is this entry's position among its siblings, so list order must
                // match the wheel order.
                MyCarManager.Instance().CurrentCar.GetComponent<ModelComponent>().ChangeWheel(transform.GetSiblingIndex());
                break;
            case ERemouldType.Window:
                MyCarManager.Instance().CurrentCar.GetComponent<ModelComponent>().ChangeWindow();
                break;
        }
    }

    private void OpenSign() {
        for (int i = 0; i < RemouldMenu.list.Count; i++) {
            // Child 0 acts as the selection mark: enabled on this button and disabled on every
            // other registered one.
            RemouldMenu.list[i].transform.GetChild(0).gameObject.SetActive(RemouldMenu.list[i] == this);
        }
    }
    #endregion
}
