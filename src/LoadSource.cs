/*
 * Runs the startup resource check as a chain of steps linked by the "CheckSource" event. Once a
 * car ID and an app ID are available, it builds the base URL, fetches three XML files in order and
 * then fires "First". Each case of CheckSourceCallBack starts one download or version check and
 * advances an "n/12" label on the loading circle. The next case runs when a CheckSourceEvent with
 * the following name is triggered. The final "Car" step hides the loading UI, may save the
 * manifest and hands control to scene or car selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using AssetBundles;
using System.Collections.Generic;
public class LoadSource : DoNetCheck
{
    /// <summary>
    /// Static handle to this loader, assigned in both Start and InitLoadSource.
    /// </summary>
    public static LoadSource Instance;
    /// <summary>
    /// 是否流量异常
    /// </summary>
    [HideInInspector]
    public bool CarrierDataNetworkDown = false;
    /// <summary>
    /// 是否允许刷新资源
    /// </summary>
    [HideInInspector]
    public int IsAllowRefresh = -1;      //-1  在第一个CheckSource时  判断权限是否需要更新
    /// <summary>
    /// 是否下载了数据
    /// </summary>
    [HideInInspector]
    public int IsNeedRefresh = -1;                  //-1 在第一个CheckSource时 但是某些文件无法读取，网络不正常时  -1       1在第一个check source完成一次并且通过了下载         0未通过下载
    /// <summary>
    /// Counts steps for the loading label. It is reset to 0 on "First" and incremented before
    /// display, so the first step shows 1/12. The twelve cases from "First" through "Scene" each
    /// add one.
    /// </summary>
    private int checkStep;
    private int checkStepMax = 12;

    private Dictionary<string, Texture2D> dicTexture;
    private Dictionary<string, string> dicTxt;
    private Dictionary<string, AudioClip> dicSound;
    public LoadSourceTool_ByAB loadSourceTool_ByAB;
    public LoadSourceTool_ByWWWNormal loadSourceTool_ByWWWNormal;
    public Dictionary<string, Texture2D> DicTexture
    {
        get
        {
            return dicTexture;
        }

        set
        {
            dicTexture = value;
        }
    }

    public Dictionary<string, string> DicTxt
    {
        get
        {
            return dicTxt;
        }

        set
        {
            dicTxt = value;
        }
    }



    public Dictionary<string, AudioClip> DicSound
    {
        get
        {
            return dicSound;
        }

        set
        {
            dicSound = value;
        }
    }

    void Start()
    {
        Instance = this;
        // GameObject.Find returns null when no active object has this name, so the scene must
        // contain PhoneCamera with an STMyCam component.
        GameObject.Find("PhoneCamera").GetComponent<STMyCam>().enabled = true;

        // Loading starts by itself only in the editor; on a device, other code has to call
        // InitLoadSource.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            InitLoadSource();
        }

    }

    public void InitLoadSource()
    {
        Instance = this;
        LoadState.gameState = "start";
        if (Application.platform == RuntimePlatform.Android)          //屏幕锚定横屏
        {
            // Setting LandscapeLeft first and then AutoRotation with both portrait modes disabled
            // starts the screen in landscape and limits rotation to the two landscape sides.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Screen.orientation = ScreenOrientation.AutoRotation;

            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
        }
        StartCoroutine(WaitMedia());
    }

    IEnumerator WaitMedia()
    {
        // Non-empty test IDs from CarSelect override the global car and app IDs before the wait
        // below.
        if (!string.IsNullOrEmpty(CarSelect.Instance.testCarID))
        {
            GlobalControl.CAR_ID = CarSelect.Instance.testCarID;
        }

        if (!string.IsNullOrEmpty(CarSelect.Instance.testMediaID))
        {
            GlobalControl.appId = CarSelect.Instance.testMediaID;
        }

        // Polls once per frame with no timeout, so loading stays stalled until both IDs are
        // non-empty.
        while (string.IsNullOrEmpty(GlobalControl.CAR_ID) || string.IsNullOrEmpty(GlobalControl.appId))
        {
            yield return null;
        }

        // The app ID goes into the host and sdkVerson follows the "v". Every later file path is
        // appended directly, so the base must end with a slash.
        GlobalControl.UrlAll = "https://" + GlobalControl.appId + ".r.media-assets.example/v" + GlobalControl.sdkVerson + "/";

        LoadSourceStart();

    }

    void LoadSourceStart()
    {
        // The three dictionaries are recreated on every start, which drops anything held from an
        // earlier run.
        dicTexture = new Dictionary<string, Texture2D>();
        dicTxt = new Dictionary<string, string>();
        dicSound = new Dictionary<string, AudioClip>();

        EventManager.Instance().AddListener<CheckSourceEvent>("CheckSource", CheckSourceCallBack);
        // Both loader tools are built with this component. StartCustomCoroutine lets such
        // non-MonoBehaviour code run coroutines on it.
        loadSourceTool_ByWWWNormal = new LoadSourceTool_ByWWWNormal(this);
        loadSourceTool_ByAB = new LoadSourceTool_ByAB(this);
        // Both flags return to -1 on each start. Of the two, only IsAllowRefresh is read in this
        // class, in the "Car" step.
        IsAllowRefresh = -1;         //-1  在第一个CheckSource时  判断权限是否需要更新
        IsNeedRefresh = -1;           //-1 在第一个CheckSource时 但是某些文件无法读取，网络不正常时  -1       1在第一个check source完成一次并且通过了下载         0未通过下载


        // NetWorkState is inherited from DoNetCheck; GetUrl below overrides that base class's
        // hook.
        NetWorkState();
    }

    /// <summary>
    /// Fetches three XML files in a fixed order. Any failure logs the error, shows an alert with
    /// "GoBack" and stops, so no later file is fetched and "First" is never fired.
    /// </summary>
    protected override IEnumerator GetUrl()
    {
        // Waits one frame before the first request.
        yield return 0;

        string UrlAll = GlobalControl.UrlAll;
        WWW www = new WWW(UrlAll + "Documents.xml");
        yield return www;
        if (www.error == null)
        {
            XmlToObj.XmlToDocumentInfo(www.text);
        }
        else
        {            
            // This first alert uses fixed text. The later alerts read the "NoSource" entry of
            // GlobalControl.DocumentDic, so that entry must exist by the time they run.
            Debug.LogError(www.error);
            AlertUI.Instance.SetAlert("资源找不到啦！", "对不起，我们会尽快修正这种错误。", "GoBack");
            yield break;
        }



        www = new WWW(UrlAll + GlobalControl.appId + ".xml");
        yield return www;
        if (www.error == null)
        {
            // The constructor is called only for its effects; the object itself is discarded.
            new XmlToObj(www.text);
        }
        else
        {
            Debug.LogError(www.error);
            AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack");
            yield break;
        }

        www = new WWW(UrlAll + "Permission.xml");
        yield return www;
        if (www.error == null)
        {
            GlobalControl.permission = XmlToObj.XmlToPermission(www.text);
        }
        else
        {
            Debug.LogError(www.error);
            AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack");
            yield break;
        }

        // Token info is set up only after all three files have loaded, just before the step chain
        // starts.
        BackstageInteraction.Instance().InitTokenInfo();

        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("First"));
    }

    /// <summary>
    /// Each case is named after the step that just finished and starts the next one; for example,
    /// "Price" starts the evaluate download. Unknown names fall through with no effect. If e is
    /// null or is not a CheckSourceEvent, the cast yields null and reading SourceType throws.
    /// </summary>
    public void CheckSourceCallBack(EventBase e)
    {
        CheckSourceEvent checkSourceEvent = e as CheckSourceEvent;
        string sourceType = checkSourceEvent.SourceType;
        switch (sourceType)
        {
            case "First":
                checkStep = 0;
                StartCoroutine(loadSourceTool_ByAB.LoadBundleManifest());

                // The label is the child named "Step" under LoadingCircle. Only "First" activates
                // it, and only "Car" hides it.
                AlertUI.Instance.LoadingCircle.transform.Find("Step").gameObject.SetActive(true);
                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "Manifest":
                // The table base is the platform folder under UrlAll, then a CAR_ID folder, ending
                // with a slash.
                TableManager.Instance().InitTable(GlobalControl.UrlAll + AssetBundles.Utility.GetPlatformName() + "/" + GlobalControl.CAR_ID + "/");
                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "Table":
                StartCoroutine(loadSourceTool_ByWWWNormal.GetHotPointInfoFromNet());

                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "HotPoint":
                StartCoroutine(loadSourceTool_ByWWWNormal.GetPriceInfoFromNet());

                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "Price":
                StartCoroutine(loadSourceTool_ByWWWNormal.GetEvaluateInfoFromNet());

                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "Evaluate":
                StartCoroutine(loadSourceTool_ByWWWNormal.GetAdvertiseInfoFromNet());

                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "Advertise":
                // "Advertise" through "Sound" each check one bundle in the CAR_ID folder. The
                // bundle path and name come from GlobalControl, and the callback handles that
                // bundle's content.
                loadSourceTool_ByAB.CheckVersonByAB(loadSourceTool_ByAB.Texture_Interior_DownLoadCallBack, GlobalControl.CAR_ID + "/" + GlobalControl.InteriorBundlePath + GlobalControl.InteriorBundleName);
                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "Interior":
                loadSourceTool_ByAB.CheckVersonByAB(loadSourceTool_ByAB.Texture_CarTest_DownLoadCallBack, GlobalControl.CAR_ID + "/" + GlobalControl.CarTestBundlePath + GlobalControl.CarTestBundleName);
                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "CarTest":
                loadSourceTool_ByAB.CheckVersonByAB(loadSourceTool_ByAB.Sound_CarTest_DownLoadCallBack, GlobalControl.CAR_ID + "/" + GlobalControl.SoundBundlePath + GlobalControl.SoundBundleName);
                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "Sound":
                loadSourceTool_ByAB.CheckVersonByAB(loadSourceTool_ByAB.Txt_Form_DownLoadCallBack, GlobalControl.CAR_ID + "/" + GlobalControl.FormBundlePath + GlobalControl.FormBundleName);
                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "Form":
                //如果是主页面
                if (GameObject.Find("MainCanvas") == null)
                {
                    loadSourceTool_ByAB.CheckVersonByAB(null, GlobalControl.SceneBundleName);
                }
                else
                {
                    EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Scene"));
                }
                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "Scene":
                // The car bundle sits at CAR_ID/CAR_ID.
                loadSourceTool_ByAB.CheckVersonByAB(null, GlobalControl.CAR_ID + "/" + GlobalControl.CAR_ID);
                AlertUI.Instance.LoadingCircle.transform.Find("Step").GetComponent<Text>().text = ++checkStep + "/" + checkStepMax;
                break;
            case "Car":
                AlertUI.Instance.LoadingCircle.transform.Find("Step").gameObject.SetActive(false);
                AlertUI.Instance.LoadingCircle.SetActive(false);

                //判断是否下载了资源
                if (IsAllowRefresh != 0)
                {
                    loadSourceTool_ByAB.SaveLocalManifest();
                }

                // With no MainCanvas, scene selection starts. Otherwise car selection receives the
                // car ID and app ID joined by "&".
                if (GameObject.Find("MainCanvas") == null)
                {
                    SceneSelect.Instance.SceneSelectStart();
                }
                else
                {
                    CarSelect.Instance.GetCarMethod(GlobalControl.CAR_ID + "&" + GlobalControl.appId);
                }
                break;

        }
    }

    /// <summary>
    /// Lets code that is not a MonoBehaviour run a coroutine on this object. Such a coroutine stops
    /// when this object is destroyed or deactivated.
    /// </summary>
    public void StartCustomCoroutine(IEnumerator customCoroutine)
    {
        StartCoroutine(customCoroutine);
    }

    void OnDestroy()
    {
        // Unregisters the handler so that later "CheckSource" events do not reach a destroyed
        // component.
        EventManager.Instance().RemoveListener<CheckSourceEvent>("CheckSource", CheckSourceCallBack);
    }
}
