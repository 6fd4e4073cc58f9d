/*
 * A modal alert with a heading, body text and two buttons, whose buttons act according to a string
 * alert type set by SetAlert. Awake registers one shared click handler on both buttons, hides the
 * alert and publishes it through the static Instance. If the alert sits under MainCanvas while a
 * Canvas_SDK object exists, Awake instead destroys MainCanvas's LoadingCircle and WindowAlert and
 * leaves Instance as it was. The IsAllowRefresh type records the user's choice in IsAgree and
 * LoadSource and then runs the optional callback. GoBack and no-network cases leave through
 * BackToApp, and a NotReachable retry asks the current load stage to check the network again.
 */
using UnityEngine;

using UnityEngine.UI;
using System;

public class AlertUI : MonoBehaviour
{
    public static AlertUI Instance;
    public Text head;
    public Text content;
    public Button btnQuit;
    public Button btnRetry;
    public string alertType;
    public AlertCallBack alertCallback;
    public GameObject LoadingCircle;
    public string netType=string.Empty;
    public int IsAgree = -1;

    void Awake()
    {
        if (this.transform.parent.name == "MainCanvas" && GameObject.Find("Canvas_SDK") != null)
        {
            Transform parentTrans = GameObject.Find("MainCanvas").transform;
            Destroy(parentTrans.Find("LoadingCircle").gameObject);
            Destroy(parentTrans.Find("WindowAlert").gameObject);

            return;
        }
        Instance = this;
        EventTriggerListener.Get(btnQuit.gameObject).onClick = btnmethod;
        EventTriggerListener.Get(btnRetry.gameObject).onClick = btnmethod;
        this.gameObject.SetActive(false);
        // Replaces any value set in the inspector with the sibling named LoadingCircle.
        LoadingCircle = this.transform.parent.Find("LoadingCircle").gameObject;
    }
    /// <summary>
    /// The type is the alert type too ("GoBack", "NotReachable"), so the buttons act on this
    /// alert rather than on a type left over from an earlier one.
    /// </summary>
    public void SetAlert(string headstr, string contentstr,string _netType)
    {
        this.gameObject.SetActive(true);
        head.text = headstr;
        content.text = contentstr;
        netType = _netType;
        alertType = _netType;
    }
    /// <summary>
    /// Leaves netType untouched, but the retry branch tests netType, so a NotReachable retry after
    /// this overload follows the last three-argument call.
    /// </summary>
    public void SetAlert(string headstr, string contentstr,string alertType,AlertCallBack callback)
    {
        this.gameObject.SetActive(true);
        head.text = headstr;
        content.text = contentstr;
        this.alertType = alertType;
        this.alertCallback = callback;
    }
    /// <summary>
    /// One handler serves both buttons; the clicked object tells them apart.
    /// </summary>
    void btnmethod(GameObject go)
    {
        if (go == btnQuit.gameObject)
        {
            if (alertType.Equals("IsAllowRefresh"))
            {
                // Quit stores 0 here and in LoadSource before the callback runs, so the callback
                // can read the choice; clearing the callback makes it run once per SetAlert.
                IsAgree = 0;
                LoadSource.Instance.IsAllowRefresh = 0;
                if (alertCallback != null)
                {
                    alertCallback();
                    alertCallback = null;
                }
                this.gameObject.SetActive(false);
            }
            else if (alertType.Equals("GoBack"))
            {
                BackToApp.Instance.BackMethod();
            }
            else if (Application.internetReachability == NetworkReachability.NotReachable)//网络
            {            
                BackToApp.Instance.BackMethod();
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
        else if (go == btnRetry.gameObject)
        {
            // The alert closes before every retry branch, so an alert that the retry raises
            // again stays shown.
            this.gameObject.SetActive(false);
            if (alertType.Equals("IsAllowRefresh"))
            {
                IsAgree = 1;
                // The loading circle is shown here, and nothing in this class hides it again.
                LoadingCircle.SetActive(true);
                LoadSource.Instance.IsAllowRefresh = 1;
                if (alertCallback != null)
                {
                    alertCallback();
                    alertCallback = null;
                }
            }
            else if (alertType.Equals("GoBack"))
            {
                BackToApp.Instance.BackMethod();
            }
            else if (netType.Equals("NotReachable"))
            {
                // Each load stage re-checks the network through its own object; "ingame" or any
                // unlisted state does nothing, leaving the alert closed.
                switch (LoadState.gameState)
                {
                   case "start":
                        LoadSource.Instance.NetWorkState();
                        break;
                    case "car":
                        GameObject.Find("LoadManager").GetComponent<SceneSelect>().NetWorkState();
                        break;
                    case "ARtool":
                        GameObject.Find("LoadManager").GetComponent<CarSelect>().NetWorkState();
                        break;
                    case "ingame":
                        break;
                }
            }
        }
    }
}
