/*
 * Selects a car and loads its model. SetID reads a JSON payload into GlobalControl, which must
 * hold a car ID and an app ID, and then starts LoadSource. GetCarMethod turns downloading on and
 * runs GetUrl, which fetches an XML file named after the app ID and parses it. Once LoadState
 * reports loading finished, it hands the car's asset download to a LoadAssets component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using UnityEngine.UI;

public class CarSelect : DoNetCheck
{
    /// <summary>
    /// Assigned in Awake, so other scripts can reach this component only after it has awakened.
    /// </summary>
    public static CarSelect Instance;
    public string testCarID;
    public string testMediaID;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// 初始化加载界面UI
    /// </summary>
    public void CarSelectStart()
    {
        // The cancel-download button stays hidden until GetCarMethod starts a download and shows
        // it again.
        LoadState.Instance.loadui.transform.Find("Button_cancelDownload").gameObject.SetActive(false);
        NetWorkState();
    }
    /// <summary>
    /// 解析JSON
    /// </summary>
    /// <param name="json"></param>
    public void SetID(string json)
    {
        Debug.Log(json);
        if (string.IsNullOrEmpty(json))
        {
            AlertUI.Instance.SetAlert("资源找不到啦！", "对不起，我们会尽快修正这种错误。", "GoBack", null);
            return;
        }

        JsonToObj jto = new JsonToObj(json, "setid");
        // Car ID and app ID are both required: if either is empty, an alert is shown and
        // LoadSource is never started. Username and phone are optional and keep their earlier
        // values when absent.
        if (!string.IsNullOrEmpty(jto.setid.carid))
            GlobalControl.CAR_ID = jto.setid.carid;
        else
        {
            AlertUI.Instance.SetAlert("资源找不到啦！", "对不起，我们会尽快修正这种错误。", "GoBack", null);
            return;
        }
        if (!string.IsNullOrEmpty(jto.setid.appid))
            GlobalControl.appId = jto.setid.appid;
        else
        {
            AlertUI.Instance.SetAlert("资源找不到啦！", "对不起，我们会尽快修正这种错误。", "GoBack", null);
            return;
        }
        Debug.Log(GlobalControl.CAR_ID);
        Debug.Log(GlobalControl.appId);
        if (!string.IsNullOrEmpty(jto.setid.username))
            GlobalControl.userName = jto.setid.username;
        if (!string.IsNullOrEmpty(jto.setid.userphone))
            GlobalControl.tele = jto.setid.userphone;
        testCarID = GlobalControl.CAR_ID;
        testMediaID = GlobalControl.appId;
        GameObject.Find("ButtonBacktoapp").GetComponent<Button>().enabled = true;

        LoadSource.Instance.InitLoadSource();
        Debug.Log("车辆ID：" + GlobalControl.CAR_ID + " ，媒体ID：" + GlobalControl.appId);

    }
    /// <summary>
    /// 获取车辆模型的方法
    /// </summary>
    /// <param name="carIDandmediaID">车辆ID和媒体ID（格式为：车辆ID||媒体ID）</param>
    public void GetCarMethod(string carIDandmediaID)
    {
        LoadState.CanDownLoad = true;
        LoadCar();
        LoadState.Instance.loadui.transform.Find("Button_cancelDownload").gameObject.SetActive(true);
    }

    void LoadCar()
    {
        StartCoroutine(GetUrl());
    }

    protected override void HaveNet()
    {
    }


    protected override IEnumerator GetUrl()
    {
        // The address is the base URL plus the app ID plus ".xml", so a base of "base/" and an app
        // ID of "a1" give "base/a1.xml".
        WWW www = new WWW(GlobalControl.UrlAll+GlobalControl.appId+".xml");
        Debug.Log(GlobalControl.UrlAll + GlobalControl.appId + ".xml");
        yield return www;
        if (www.error == null)
        {
            new XmlToObj(www.text);
            // The download is queued only if the base URL is still non-empty after the XML is
            // parsed.
            if (string.IsNullOrEmpty(GlobalControl.UrlAll))
            {
                Debug.LogError("获取绝对路径失败");
                yield break;
            }
            StartCoroutine(DownLoadQueue(GlobalControl.CAR_ID));
        }
        else
        {
            AlertUI.Instance.SetAlert("资源找不到啦！", "对不起，我们会尽快修正这种错误。","GoBack", null);
            Debug.Log(www.error);
        }
    }

    private IEnumerator DownLoadQueue(string carID)
    {
        // An existing LoadAssets component on this object is reused, and one is added only if none
        // is found.
        LoadAssets loadAssets = transform.GetComponent<LoadAssets>();
        if (loadAssets == null)
        {
            loadAssets = gameObject.AddComponent<LoadAssets>();
        }
        // Polls every 0.05 seconds until LoadState.isFinishLoad is true. The prefab name is the
        // car ID plus "Prefab", so car "c7" loads "c7Prefab".
        while (!LoadState.isFinishLoad)
        {
            yield return new WaitForSeconds(0.05f);
        }

        StartCoroutine(loadAssets.StartLoad(GlobalControl.UrlAll, carID, carID + "Prefab"));
    }
}
