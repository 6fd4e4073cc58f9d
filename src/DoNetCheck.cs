/*
 * Checks reachability once per NetWorkState call: when Application.internetReachability reports
 * NotReachable it shows an alert, otherwise it starts the GetUrl coroutine. Subclasses override
 * the virtual hooks; GetUrl here only waits one frame.
 */
using System.Collections;
using UnityEngine;

public class DoNetCheck : MonoBehaviour
{
    public void NetWorkState()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NoNet();
        }
        else
        {
            HaveNet();
        }
    }

    protected virtual void UseWifi()
    {
    }
    protected virtual void Use4G()
    {
    }
    protected virtual void NoNet()
    {
        AlertUI.Instance.SetAlert("网络找不到了？", "请检查一下您的网络连接！", "NotReachable");
    }
    protected virtual void HaveNet()
    {
        StartCoroutine(GetUrl());
    }
    protected virtual IEnumerator GetUrl()
    {
        yield return null;
    }
}
