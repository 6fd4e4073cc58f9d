/*
 * SceneSelectStart sets LoadState to "car" and calls the inherited NetWorkState. GetUrl, the
 * coroutine it overrides from DoNetCheck, fetches the scene bundle by its manifest hash, from the
 * cache or the server. On a download error or a missing bundle it shows the NoSource alert and
 * stops. Otherwise it loads the scene, sets "ARtool" and starts CarSelect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using AssetBundles;

/// <summary>
/// Loads the media's scene bundle and its scene (GlobalControl.SceneName) next to the start scene,
/// then hands on to CarSelect.
/// </summary>
public class SceneSelect : DoNetCheck
{
    public static SceneSelect Instance;

    void Awake()
    {
        Instance = this;
    }

    public void SceneSelectStart()
    {
        LoadState.gameState = "car";
        NetWorkState();
    }

    protected override IEnumerator GetUrl()
    {
        Hash128 hash = LoadSource.Instance.loadSourceTool_ByAB.bundleManifest.GetAssetBundleHash(GlobalControl.SceneBundleName);
        WWW sceneBundle = WWW.LoadFromCacheOrDownload(GlobalControl.UrlAll + Utility.GetPlatformName() + "/" + GlobalControl.SceneBundleName, hash, 0);
        yield return sceneBundle;
        if (sceneBundle.error != null || sceneBundle.assetBundle == null)
        {
            AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack");
            yield break;
        }
        yield return SceneManager.LoadSceneAsync(GlobalControl.SceneName, LoadSceneMode.Additive);

        LoadState.gameState = "ARtool";
        CarSelect.Instance.CarSelectStart();
        // The car key joins CAR_ID and appId with "&", so IDs "1001" and "7" give "1001&7".
        CarSelect.Instance.GetCarMethod(GlobalControl.CAR_ID + "&" + GlobalControl.appId);
    }
}
