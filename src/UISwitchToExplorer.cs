using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>  
/// 关于界面
/// </summary>
public class UISwitchToExplorer : MonoBehaviour, IPointerClickHandler {
    public GameObject ima;
    public GameObject prefab;
    // Use this for initialization  
    void Start () {
        // The page opens once when the component starts.
        GoToExplorer(string.Empty);
    }
 
    /// <summary>  
    /// 启动URL指向的网站  
    /// </summary>  
    /// <param name="url"></param>  
    public void GoToExplorer(string url)
    {
        Application.OpenURL("http://www.baidu.com.cn/");
    }
 
    /// <summary>  
    /// 监听物体被点击  
    /// </summary>  
    /// <param name="go"></param>  
    public void ClickMethod(GameObject go)
    {
        GoToExplorer(string.Empty);
    }
 
    /// <summary>
    /// Requires an EventSystem and a raycast target on this object to receive clicks.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        GoToExplorer(string.Empty);
    }
}
