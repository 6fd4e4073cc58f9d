/*
 * A button that prompts the user to tap the screen to place the car and turns off car control;
 * AfterReset clears the prompt and turns control back on. Init must run first to hook the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARreset : MonoBehaviour
{

    private static ARreset instance = null;
    public GameObject tui;
    Transform hitCubeParent;
    /// <summary>
    /// Finds the scene instance on first use and caches it; if none exists it searches again on the
    /// next call.
    /// </summary>
    public static ARreset Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<ARreset>();
        }
        return instance;
    }
    public void Init()
    {
        hitCubeParent = GameObject.Find(GlobalControl.CAR_ID + "Prefab").transform;
        EventTriggerListener.Get(this.gameObject).onClick = ClickMethod;
    }
    void ClickMethod(GameObject go)
    {
        GameObject.Find("resetcarText").GetComponent<Text>().text = "请点击屏幕来放置车辆"; CarTrans.canControlCar = false;
    }
    public void AfterReset()
    {
        GameObject.Find("resetcarText").GetComponent<Text>().text = ""; CarTrans.canControlCar = true;
    }
}
