/*
 * Keeps a static reference to its GameObject, set in Awake, and hides the share and face objects
 * at start until ShowOrNot(true).
 */
using UnityEngine;
/// <summary>
/// 用于分享图上的物体的管理
/// </summary>
public class FaceManager : MonoBehaviour {
    public static GameObject instance;
    //分享界面的用户界面
    public GameObject objShare;
    public GameObject objFace;

    void Awake()
    {
        instance = gameObject;
    }
    // Use this for initialization
    void Start () {
        ShowOrNot(false);
	}
	
	public void ShowOrNot(bool show)
    {
        objShare.SetActive(show);
        objFace.SetActive(show);
    }
}
