using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading stage and the car download's loading UI. gameState is "start" while LoadSource
/// checks the media's resources, "car" while SceneSelect loads the scene, "ARtool" while
/// CarSelect loads the car and "ingame" once the car is shown.
/// </summary>
public class LoadState : MonoBehaviour
{
    public static LoadState Instance;
    public static string gameState = "start";
    /// <summary>
    /// Set by CarSelect when the car may be downloaded.
    /// </summary>
    public static bool CanDownLoad = false;
    /// <summary>
    /// Set once the loading UI is up, which lets CarSelect start the car download.
    /// </summary>
    public static bool isFinishLoad = false;
    public GameObject loadui;

    void Awake()
    {
        Instance = this;
        loadui.SetActive(false);
        EventTriggerListener.Get(loadui.transform.Find("Button_cancelDownload").gameObject).onClick = CancelDownload;
    }

    void Update()
    {
        if (CanDownLoad && !isFinishLoad)
        {
            loadui.SetActive(true);
            isFinishLoad = true;
        }
    }

    /// <summary>
    /// The car is read back from this device.
    /// </summary>
    public void LocalLoad()
    {
        SetText(GlobalControl.ShuomingContent_base, GlobalControl.ShuomingContent_base_sub);
    }

    /// <summary>
    /// The car is downloaded from the media's server.
    /// </summary>
    public void WWWLoad()
    {
        SetText(GlobalControl.ShuomingContent_car, GlobalControl.ShuomingContent_car_sub + GlobalControl.LoadFileSize);
    }

    /// <summary>
    /// The car is shown: the loading UI goes and the next car download waits for CarSelect again.
    /// </summary>
    public void FinishLoad()
    {
        CanDownLoad = false;
        isFinishLoad = false;
        gameState = "ingame";
        loadui.SetActive(false);
    }

    void SetText(string text, string subText)
    {
        loadui.transform.Find("Text").GetComponent<Text>().text = text;
        loadui.transform.Find("SubText").GetComponent<Text>().text = subText;
    }

    void CancelDownload(GameObject go)
    {
        CanDownLoad = false;
        isFinishLoad = false;
        loadui.SetActive(false);
        BackToApp.Instance.BackMethod();
    }
}
