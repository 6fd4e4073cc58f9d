/*
 * Leaves the car experience and hands control back to the host app, from the back button or the
 * Escape key. Android finishes the current activity directly. WebGL, the macOS editor and iOS run
 * a coroutine that destroys the car and unloads the AR scene, asset bundles and unused assets.
 * After a one-second wait, that coroutine either loads a test car again through CarSelect or calls
 * the native UnityRequestQuit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;
using AssetBundles;
using UnityEngine.Events;


public class BackToApp : MonoBehaviour {
    public static BackToApp Instance;

    void Awake()
    {
        // A second copy removes its own component only if an earlier copy has already set Instance
        // in its Start.
        if (Instance != null)
        {
            Destroy(this);
        }
    }
    void Start()
    {
        Instance = this;
    }

    public void BackMethod()
    {
        // Other platforms take no branch and only get the button change below.
        if (Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.OSXEditor) //gl
        {
            StartCoroutine(TearDownAndLeave());
        }
        else if (Application.platform == RuntimePlatform.Android)  //AD
        {
            AndroidBackApp();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) //IOS
        {
            StartCoroutine(TearDownAndLeave());
        }

        // On every platform the button is then disabled and turned 90 degrees about X;
        // AllResources.ObjPosition turns it back to zero.
        GetComponent<Button>().enabled = false;
        transform.localEulerAngles = new Vector3(90, 0, 0);
    }

    IEnumerator TearDownAndLeave()
    {
        // The car is torn down before its scene and bundles are unloaded, since DestoryCar still
        // reads its components and UI.
        if (MyCarManager.Instance().CurrentCar != null)
        {
            MyCarManager.Instance().CurrentCar.DestoryCar();
        }
        if (SceneManager.GetSceneByName("SceneAR").isLoaded)
        {
            SceneManager.UnloadSceneAsync("SceneAR");
        }
        AssetBundleManager.UnloadAllAssetBundle();
        Destroy(GameObject.Find("Gyro Control"));
        EventManager.Instance().ClearEventMgr();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        yield return new WaitForSeconds(1f);
        if (Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            // In WebGL and the editor, a JSON string built from CarSelect's test app and car IDs
            // goes to SetID instead of quitting.
            CarSelect.Instance.SetID("{\"appid\":\"" + CarSelect.Instance.testMediaID + "\",\"carid\":\"" + CarSelect.Instance.testCarID + "\"}");
        }
        else
        {
            UnityRequestQuit();
        }
    }


    public void BackBtnHideShow(bool isshow)
    {
        // GameObject.Find only returns active objects, so the canvas must be active, while
        // Transform.Find also reaches the button when it is hidden.
        if (GameObject.Find("Canvas_SDK") != null)
        {
            GameObject.Find("Canvas_SDK").transform.Find("ButtonBacktoapp").gameObject.SetActive(isshow);
        }
        Debug.Log("btn Back To App = " + isshow);
    }

    public void Update()
    {
        //根据Android平台的返回键。
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Each press runs BackMethod again; disabling the button does not block this path.
            BackMethod();
        }
    }

    private void AndroidBackApp()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("finish");
    }

    /// <summary>
    /// Bound to a function linked statically into the player and reached only from TearDownAndLeave
    /// outside WebGL and the editor.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "UnityRequestQuit")]
    private static extern void UnityRequestQuit();
}
