using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hotspot panel that a tapped hotspot opens: the hotspot's title and content, its picture or
/// its movie, the car's title, and a close button that removes the panel.
/// </summary>
public class HotPimgCanvas : MonoBehaviour
{
    public GameObject loding;
    public GameObject btnCloseImage;
    public GameObject btnCloseMovie;
    public GameObject btnStartMovie;
    public GameObject btnClose;
    public Image imgWindow;
    public RawImage rawImageWindow;
    public GameObject textWindow;
    public Text carTitle;
    public Text title;
    public Text content;
    public System.Action OnClick;

    void Awake()
    {
        EventTriggerListener.Get(btnClose).onClick = Close;
        EventTriggerListener.Get(rawImageWindow.gameObject).onClick = delegate (GameObject go)
        {
            if (OnClick != null)
            {
                OnClick();
            }
        };
    }

    public void OpenTextUI(string hotPointTitle, string hotPointContent, GameObject point)
    {
        title.text = hotPointTitle;
        content.text = hotPointContent;
        textWindow.SetActive(true);
    }

    public void OpenPictureUI(Texture2D texture, string car, string hotPointTitle, string hotPointContent)
    {
        loding.SetActive(false);
        carTitle.text = car;
        imgWindow.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        imgWindow.gameObject.SetActive(true);
        OpenTextUI(hotPointTitle, hotPointContent, null);
    }

    public void OpenMovieUI(Texture texture)
    {
        loding.SetActive(false);
        rawImageWindow.texture = texture;
    }

    /// <summary>
    /// The panel now shows this hotspot: its car's title heads it.
    /// </summary>
    public void StartWatchHotPoint(HotPointInfo info)
    {
        carTitle.text = info.carTitle;
    }

    void Close(GameObject go)
    {
        BackToApp.Instance.BackBtnHideShow(true);
        Destroy(gameObject);
    }
}
