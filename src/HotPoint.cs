/*
 * Shows a car hotspot as a UI icon that fades and shrinks as it turns away from the camera around
 * the car model, turns to face the camera and pulses its alpha every frame. Init must run before
 * the first Update, because Update and Animate read the icon and the model that Init looks up. A
 * click instantiates a fresh detail canvas, fills it with the hotspot's title and text, and calls
 * StartWatchHotPoint. The picture path loads a file from persistent storage, and the movie path
 * prepares a VideoPlayer and wires pause and resume to the canvas buttons. The static list
 * collects every Appearance hotspot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
public class HotPoint : MonoBehaviour
{
    private HotPimgCanvas HotPointImgCanvas;
    private HotPointInfo hotPointInfo;
    public static List<GameObject> pointlist = new List<GameObject>();
    private Image hotPointIcon;
    /// <summary>
    /// Set to 0 while Click loads content and back to 1.5 once the 1.5 s wait ends.
    /// </summary>
    private float waitTime = 1.5f;
    public Transform followObj;
    /// <summary>
    /// Phase in radians of the alpha pulse; Animate advances it each frame.
    /// </summary>
    private float pulsePhase = 0.1f;


    public static bool isHotPointOn = false;
    private void Update()
    {
        //让组件保持垂直
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x * -1, transform.localEulerAngles.y + 180, transform.localEulerAngles.z);

        //根据玩家距离按钮物体的距离控制热点的显示
        Vector3 pointPos = new Vector3(transform.position.x, followObj.position.y, transform.position.z);
        // Both points are flattened to the model's height, so only the horizontal bearing around
        // the model counts.
        Vector3 cameraPos = new Vector3(Camera.main.transform.position.x, followObj.position.y, Camera.main.transform.position.z);

        // 0° means the hotspot is on the camera's side of the model and 180° means it is directly
        // behind. For example, 112.5° gives a factor of (135 − 112.5) / 45 = 0.5 for both alpha
        // and scale.
        float cameraAngle = Vector3.Angle(cameraPos - followObj.position, pointPos - followObj.position);

        if (cameraAngle > 90f && cameraAngle < 135f)
        {
            gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, (135f - cameraAngle) / 45f);
            transform.localScale = Vector3.one * ((135f - cameraAngle) / 45f);
        }
        else if (cameraAngle > 135f)
        {
            gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            transform.localScale = Vector3.zero;
        }
        else
        {
            gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            transform.localScale = Vector3.one;
        }

        // LookAt aims the forward axis at the camera, and the flip after it turns the image's face
        // toward the viewer.
        transform.LookAt(Camera.main.transform);

        //让组件保持垂直
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x * -1, transform.localEulerAngles.y + 180, transform.localEulerAngles.z);

        // Runs after the fade is set, because it multiplies that alpha; a hidden icon stays at
        // alpha 0.
        Animate(1.0f);

    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        isHotPointOn = false;
        hotPointIcon = GetComponent<Image>();
        RectTransform rectTransform = GetComponent<RectTransform>();

        // The dictionary indexer needs the GameObject's name to be a key in the current car's
        // HotPointDic, or it throws.
        EventTriggerListener.Get(this.gameObject).onClick = OnClickMethod;

        if (hotPointInfo == null)
            hotPointInfo = MyCarManager.Instance().CurrentCar.HotPointDic[name];
        // Appearance hotspots go into the shared static list and start inactive at 20×20; all
        // others are sized 500×500.
        if (hotPointInfo.part == "Appearance")
        {
            pointlist.Add(this.gameObject);
            this.gameObject.SetActive(false);
            rectTransform.sizeDelta = new Vector2(20, 20);
        }
        else
            rectTransform.sizeDelta = new Vector2(500, 500);
        followObj= MyCarManager.Instance().CurrentCar.CarModel;
    }

    private void OnClickMethod(GameObject go)
    {
        OpenHotPoint();
    }

    private IEnumerator Click()
    {
        BackToApp.Instance.BackBtnHideShow(false);
        if (hotPointInfo.part != "Appearance")
            FindObjectOfType<SwitchSeatsInAndOut>().btn_out.SetActive(false);

        // Each opening instantiates a new canvas and replaces the reference to the last one.
        CreateHotPointImgCanvas();
        waitTime = 0;
        if (hotPointInfo.sourceType.Contains("movie"))
        {
            HotPointImgCanvas.loding.SetActive(true);
            HotPointImgCanvas.btnCloseMovie.GetComponent<Image>().enabled = true;
            yield return new WaitForSeconds(1.5f);
            waitTime = 1.5f;
            ReadMovie();
        }
        else if (hotPointInfo.sourceType.Contains("pic"))
        {
            HotPointImgCanvas.loding.SetActive(true);

            // The image loads concurrently while this coroutine waits its 1.5 s.
            StartCoroutine(ReadTexture(hotPointInfo.localPath + "/" + hotPointInfo.name));

            HotPointImgCanvas.btnCloseImage.GetComponent<Image>().enabled = true;
            yield return new WaitForSeconds(1.5f);
            waitTime = 1.5f;
        }

    }


    private IEnumerator ReadTexture(string url)
    {
        WWW www = new WWW("file:///" + Application.persistentDataPath + "/" + url);
        yield return www;
        // Either a load error or a missing texture shows the NoNetWork hint and ends without
        // opening the picture UI.
        if (www.error != null || www.texture == null)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["NoNetWork"].Content, null));
            yield break;
        }
        // Guards against the canvas being gone by the time the load finishes.
        if (HotPointImgCanvas == null)
            yield break;
        HotPointImgCanvas.OpenPictureUI(www.texture, hotPointInfo.carTitle, hotPointInfo.hotPointTitle, hotPointInfo.content);
        HotPointImgCanvas.StartWatchHotPoint(hotPointInfo);

    }


    private void OpenHotPoint()
    {
        CreateHotPointImgCanvas();
        HotPointImgCanvas.OpenTextUI(hotPointInfo.hotPointTitle, hotPointInfo.content, gameObject);

        HotPointImgCanvas.StartWatchHotPoint(hotPointInfo);

    }
    /// <summary>
    /// 打开视频的按钮方法
    /// </summary>
    private void ReadMovie()
    {

        // Nothing happens without a canvas to play into.
        if (HotPointImgCanvas == null) return;
        string mpUrl = hotPointInfo.sourceURL;
        Debug.Log(mpUrl);
        HotPointImgCanvas.imgWindow.gameObject.SetActive(false);
        HotPointImgCanvas.rawImageWindow.enabled = true;
        VideoPlayer player = HotPointImgCanvas.rawImageWindow.GetComponent<VideoPlayer>();

        player.source = VideoSource.Url;
        player.url = mpUrl;

        player.audioOutputMode = VideoAudioOutputMode.AudioSource;
        player.prepareCompleted += Prepared;
        // Preparation is asynchronous, and Prepared opens and plays the movie when it completes.
        // Watching starts right away, before the video is ready.
        player.Prepare();

        HotPointImgCanvas.StartWatchHotPoint(hotPointInfo);
    }

    void CreateHotPointImgCanvas()
    {
        HotPointImgCanvas = Instantiate(UImanager.Instance().carPrefab.GetComponent<AllResources>().imgCanvas).GetComponent<HotPimgCanvas>();
    }
    private void Prepared(VideoPlayer player)
    {
        HotPointImgCanvas.OpenMovieUI(player.texture);
        player.Play();
        // A canvas click pauses playback and shows the start button; that button hides itself and
        // resumes.
        HotPointImgCanvas.OnClick += () =>
        {
            player.Pause();
            HotPointImgCanvas.btnStartMovie.SetActive(true);
        };
        EventTriggerListener.Get(HotPointImgCanvas.btnStartMovie).onClick = delegate (GameObject go)
        {
            HotPointImgCanvas.btnStartMovie.SetActive(false);
            player.Play();
        };
    }
    private void Animate(float speed)
    {

        var color = hotPointIcon.color;
        // Pulse alpha runs from 0.1 to 1.1, scaled by the fade that Update set. At speed 1,
        // pulsePhase grows one radian per second, so one pulse lasts about 3.14 s.
        color.a *= (Mathf.Abs(Mathf.Sin(pulsePhase))) + 0.1f;
        hotPointIcon.color = color;
        pulsePhase += Time.deltaTime * speed;
    }

}
