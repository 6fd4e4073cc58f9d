/*
 * Recolours the car by copying the properties of a named material into the prefab's shared body
 * material, and into the roof material when the car has roof variants. Init must run first: it
 * caches the materials, subscribes ChangeTopColor to ColorEvent when roofs exist, applies the
 * first swatch, and wires each swatch in the colour window. ClickMethod sets the target body and
 * roof materials from the clicked swatch's name, then fires ColorEvent for the roof. It also
 * animates the swatch's name label, scrolls the list and reports the colour name. OnDestroy
 * reapplies the first swatch before unsubscribing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogOfButton:MonoBehaviour  {
    public RectTransform[] colorTfs;
    public Color[] colors;
    public GameObject carpaint;
    /// <summary>
    /// The prefab's carBody asset; copying into it changes every renderer that shares it.
    /// </summary>
    Material my_ShareMaterial;
    Material targetmat;
    Material my_topMaterial;
    Material targetTopMat;
    /// <summary>
    /// Swatch whose name label ModifyNameActiveForSecond animates; defaults to the first swatch.
    /// </summary>
    Transform currentSelect;

    public virtual void Init()
    {
        my_ShareMaterial = UImanager.Instance().carPrefab.GetComponent<AllResources>().carBody;
        if (UImanager.Instance().carPrefab.GetComponent<AllResources>().cartop!=null)
        {
            my_topMaterial = UImanager.Instance().carPrefab.GetComponent<AllResources>().cartop;//汽车顶部材质

        }
      
        if (UImanager.Instance().carPrefab.GetComponent<AllResources>().cartops.Length> 0)
        {
            // Roof recolouring is wired only when the car has roof materials, before the default
            // swatch is applied so that the roof takes it too.
            EventManager.Instance().AddListener<ColorEvent>("ColorEvent", ChangeTopColor);

        }
        ApplyDefaultColor();
        Transform imgChildTf = UImanager.Instance().windowColor.transform.GetChild(0).GetChild(0).GetChild(0);
        foreach (Transform child in imgChildTf)
        {
            EventTriggerListenerForClick.Get(child.gameObject).onClick = ClickMethod;
        }
        // Initial label target, so ShowDefaultItemName has a swatch before any click.
        currentSelect = imgChildTf.GetChild(0);

    }

    public void ClickMethod(GameObject go)
    {
        SoundManager.instance.PlayChangeColor();
        // Started and stopped by name, because Unity's StopCoroutine(string) only stops coroutines
        // started by that string. A new click cancels any label animation still running.
        StopCoroutine("ModifyNameActiveForSecond");
        currentSelect = go.transform;
        StartCoroutine("ModifyNameActiveForSecond");
        Transform imgColor = transform.GetChild(0).GetChild(0).GetChild(0);
        for (int i = 0; i < imgColor.childCount; i++)
        {
            imgColor.GetChild(i).Find("Select").gameObject.SetActive(false);
        }
        go.transform.Find("Select").gameObject.SetActive(true);

        // Matches by material name; the last match wins, and with no match targetmat keeps its
        // previous material.
        for (int i = 0; i < UImanager.Instance().carPrefab.GetComponent<AllResources>().material.Length; i++)
        {
            if (go.name == UImanager.Instance().carPrefab.GetComponent<AllResources>().material[i].name)
            {
                targetmat = UImanager.Instance().carPrefab.GetComponent<AllResources>().material[i];
            }
        }
        if (UImanager.Instance().carPrefab.GetComponent<AllResources>().cartops.Length > 0)
        {
            // targetTopMat is set before the event fires, because ChangeTopColor copies from it.
            for (int i = 0; i < UImanager.Instance().carPrefab.GetComponent<AllResources>().cartops.Length; i++)
            {
                if (go.name == UImanager.Instance().carPrefab.GetComponent<AllResources>().cartops[i].name)
                {
                    targetTopMat = UImanager.Instance().carPrefab.GetComponent<AllResources>().cartops[i];
                }
            }

            EventManager.Instance().TriggerListener<ColorEvent>("ColorEvent", new ColorEvent(go.name));
        }

        // Copies the body material after a zero-second wait instead of within this call.
        StartCoroutine(ChangeColor_Car());

        ((BtnModifyBase)UImanager.Instance().BtnsDic[ButtonName.BtnColor]).ScrollIntoView(go.transform.GetSiblingIndex());

        BackstageInteraction.Instance().ModifyColor(go.name);
    }

    /// <summary>
    /// Slides the swatch's Select/Info label up and back. The label is placed at y −10 and waits
    /// for MainMenu.canClick. It then rises 5 per frame for 11 frames (−10 to 45) and snaps to 41.
    /// After holding 3 s, it drops 5 per frame for 11 frames and snaps to −10 before hiding.
    /// </summary>
    public IEnumerator ModifyNameActiveForSecond()
    {
        float height = -10;
        float delta = 5f;
        currentSelect.Find("Select/Info").gameObject.SetActive(true);
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);
        while (!MainMenu.canClick)
        {
            yield return 0;
        }
        while (height < 41)
        {

            currentSelect.Find("Select/Info").localPosition += new Vector3(0, delta, 0);
            height += delta;
            yield return 0;
        }
        height = 41;
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);
        yield return new WaitForSeconds(3);
        // A swatch destroyed during the hold compares equal to null in Unity, so the animation
        // ends there.
        if (currentSelect == null)
            yield break;
        while (height > -10)
        {
            currentSelect.Find("Select/Info").localPosition -= new Vector3(0, delta, 0);
            height -= delta;
            yield return 0;
        }
        height = -10;
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);
        currentSelect.Find("Select/Info").gameObject.SetActive(false);
    }
    /// <summary>
    /// 外部调用当前颜色的显示
    /// </summary>
    public void ShowDefaultItemName()
    {
        StopCoroutine("ModifyNameActiveForSecond");
        StartCoroutine("ModifyNameActiveForSecond");
    }
    /// <summary>
    /// 汽车颜色切换的协程
    /// </summary>
    /// <returns></returns>
    private IEnumerator ChangeColor_Car()
    {
        yield return new WaitForSeconds(0);
        StopCoroutine("ChangeColor_Car");


        SetMaterialProperty();
    }
    private void ApplyDefaultColor()
    {
        Transform swatchGrid = transform.GetChild(0).GetChild(0).GetChild(0);

        for (int i = 0; i < swatchGrid.childCount; i++)
        {
            // Always the first swatch's name, looked up against material[i] for i up to the swatch
            // count. The material array therefore needs at least as many entries as there are
            // swatches, and the same holds for cartops below.
            if (swatchGrid.GetChild(0).name == UImanager.Instance().carPrefab.GetComponent<AllResources>().material[i].name)
            {
                targetmat = UImanager.Instance().carPrefab.GetComponent<AllResources>().material[i];
            }
        }




        if (UImanager.Instance().carPrefab.GetComponent<AllResources>().cartops.Length > 0)
        {
            string mName = UImanager.Instance().windowColor.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).name;

            for (int i = 0; i < swatchGrid.childCount; i++)
            {
                if (swatchGrid.GetChild(0).name == UImanager.Instance().carPrefab.GetComponent<AllResources>().cartops[i].name)
                {
                    targetTopMat = UImanager.Instance().carPrefab.GetComponent<AllResources>().cartops[i];

                }
            }

            // As in ClickMethod, targetTopMat is set before the event fires.
            EventManager.Instance().TriggerListener<ColorEvent>("ColorEvent", new ColorEvent(mName));
        }



        SetMaterialProperty();
    }

    void SetMaterialProperty() {

        // Takes the target's shader properties into the shared body material, so the car shows the
        // new colour without swapping materials.
        my_ShareMaterial.CopyPropertiesFromMaterial(targetmat);
    }

    public void ChangeTopColor(EventBase e)
    {

        string colorName = (e as ColorEvent).ColorName;

        // Uses the roof target chosen before the event was raised; the colour name in the event is
        // not consulted.
        my_topMaterial.CopyPropertiesFromMaterial(targetTopMat);

    }
    public void ResetColor()
    {
        my_topMaterial = null;
    }

    void OnDestroy()
    {
        // Runs before the listener is removed, so the ColorEvent it raises still resets the roof
        // too.
        ApplyDefaultColor();
        EventManager.Instance().RemoveListener<ColorEvent>("ColorEvent", ChangeTopColor);
    }
}
