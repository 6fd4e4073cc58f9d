/*
 * Decides for each asset bundle whether the copy on the device is current or a newer one must come
 * from the server, and then loads it. LoadBundleManifest reads the server manifest and the one
 * saved on the device. CheckVersonByAB compares their hashes, and LoadResource then loads the
 * bundle through the chosen manifest and URL. Those decisions pass between coroutines through
 * IsNeedRefresh and IsAllowRefresh on the shared LoadSource, and results reach callers through
 * "CheckSource" events and the DownLoadCallBack handlers. The car bundle takes its own path:
 * CarBundleDownload reads an XOR-encoded ".bytes" file, decodes it and keeps the bundle for GetAB.
 * LoadBundleManifest must have filled bundleManifest_Net before any check runs, and
 * SaveLocalManifest persists the new state after a refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using JsonFx.Json;
using System.IO;

public class LoadSourceTool_ByAB
{
    /// <summary>
    /// Shared state between coroutines: IsNeedRefresh is -1 while undecided, 0 when the local copy
    /// is current and 1 when the server has a newer one; IsAllowRefresh holds the update choice,
    /// and -1 means not yet chosen.
    /// </summary>
    private LoadSource loadSource;
    /// <summary>
    /// Set by LoadResource for the car bundle; downloadByte reads it to pick the server file or the
    /// saved ".bytes" file.
    /// </summary>
    private bool isCarNeedRefesh;//是否是有新汽车下载
    private bool isSceneNeedRefesh;//是否是有新场景下载
    /// <summary>
    /// Manifest chosen by CheckVerson; LoadResource takes hashes from it, and a failed load
    /// compares this reference with bundleManifest_Net to tell a server failure from a local one.
    /// </summary>
    public AssetBundleManifest bundleManifest;
    public AssetBundleManifest bundleManifest_Local;
    public AssetBundleManifest bundleManifest_Net;
    /// <summary>
    /// Raw bytes of the server manifest bundle, kept so SaveLocalManifest can write exactly what
    /// was downloaded.
    /// </summary>
    private byte[] manifestBytes;
    /// <summary>
    /// Maps car id to the bundle hash string; it is filled outside this class and must exist before
    /// CheckVerson runs with a local manifest, since that path reads it without a null check.
    /// </summary>
    public Dictionary<string, string> carVersion;
    /// <summary>
    /// Server hash from the last check that had no local manifest or whose bundle name ended in a
    /// number; SaveLocalManifest records it under CAR_ID.
    /// </summary>
    private string newCurrentVersion;
    /// <summary>
    /// Decoded car bundle returned by GetAB; it stays null until downloadByte loads one.
    /// </summary>
    private AssetBundle analysedAB;


    public LoadSourceTool_ByAB(LoadSource ls)
    {
        loadSource = ls;
    }

    #region Manifest

    /// <summary>
    /// 加载Manifest
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadBundleManifest()
    {
        // The manifest bundle is named after its platform folder, so the URL is
        // <UrlAll><platform>/<platform>.
        string url = GlobalControl.UrlAll + Utility.GetPlatformName();
        WWW bundle = new WWW(url + "/" + Utility.GetPlatformName());
        yield return bundle;
        // Without the server manifest no hash can be compared, so the alert offers only going
        // back.
        if (bundle.error != null)
        {
            AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head,
                                        GlobalControl.DocumentDic["NoSource"].Content, "GoBack");
            yield break;
        }
        // Bytes are kept before the bundle is unloaded so SaveLocalManifest can write them later.
        manifestBytes = bundle.bytes;
        bundleManifest_Net = bundle.assetBundle.LoadAsset<AssetBundleManifest>("assetbundlemanifest");
        // Unload(false) releases the bundle but leaves the loaded manifest object usable.
        bundle.assetBundle.Unload(false);

        // The second read targets the copy that SaveLocalManifest writes to persistentDataPath.
        url = "file:///" + Application.persistentDataPath;
        bundle = new WWW(url + "/" + Utility.GetPlatformName());
        yield return bundle;
        if (bundle.error != null)
        {
            // A null local manifest makes CheckVerson treat every bundle as needing a refresh; the
            // check event is handed to the alert as its callback, not fired here.
            bundleManifest_Local = null;
            AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NeedRefresh"].Head,
                                            GlobalControl.DocumentDic["NeedRefresh"].Content,
                                            "IsAllowRefresh",
                                            () => { EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Manifest")); });
            yield break;
        }
        else
        {
            bundleManifest_Local = bundle.assetBundle.LoadAsset<AssetBundleManifest>("assetbundlemanifest");
            bundle.assetBundle.Unload(false);
            // Both manifests are available, so the check continues right away.
            EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Manifest"));
        }
    }

    /// <summary>
    /// Receives the finished request while its bundle is still loaded; LoadResource unloads it
    /// after the call.
    /// </summary>
    public delegate void DownLoadCallBack(WWW load);

    public void CheckVersonByAB(DownLoadCallBack callBack, string bundlePathName)
    {
        // Reset to undecided before the coroutine starts; CheckVerson assigns 0 or 1 on every
        // path.
        loadSource.IsNeedRefresh = -1;
        loadSource.StartCustomCoroutine(CheckVerson(callBack, bundlePathName));
    }

    IEnumerator CheckVerson(DownLoadCallBack callBack, string bundlePathName)
    {
        if (bundleManifest_Local == null)
        {
            loadSource.IsNeedRefresh = 1;
            // With no local manifest there is nothing to compare, so only the server hash is kept
            // for SaveLocalManifest.
            newCurrentVersion = bundleManifest_Net.GetAssetBundleHash(bundlePathName).ToString();
        }
        else
        {
            int carId;
            // For "123/123" the last part "123" parses, so the server hash is compared with
            // carVersion["123"]; for a name such as "ui/common" parsing fails and the two
            // manifests are compared instead.
            string[] bundlePathNames = bundlePathName.Split('/');
            if (int.TryParse(bundlePathNames[bundlePathNames.Length - 1], out carId)) //判断生成一个变量
            {
                // A car id missing from carVersion counts as outdated.
                if (carVersion.ContainsKey(carId.ToString()) && 
                    bundleManifest_Net.GetAssetBundleHash(bundlePathName) == Hash128.Parse(carVersion[carId.ToString()]))
                {
                    loadSource.IsNeedRefresh = 0;
                    bundleManifest = bundleManifest_Local;
                }
                else
                {
                    loadSource.IsNeedRefresh = 1;
                }
                // Stored whether or not the hash changed, so saving records the server value.
                newCurrentVersion = bundleManifest_Net.GetAssetBundleHash(bundlePathName).ToString();
            }
            else
            {
                if (bundleManifest_Net.GetAssetBundleHash(bundlePathName) == bundleManifest_Local.GetAssetBundleHash(bundlePathName))
                {
                    loadSource.IsNeedRefresh = 0;
                    bundleManifest = bundleManifest_Local;
                }
                else
                {
                    loadSource.IsNeedRefresh = 1;
                }
            }
        }

        // When an update exists, IsAllowRefresh 0 keeps the local manifest, or leaves the app when
        // none exists; 1 switches to the server manifest; -1 asks the user.
        if (loadSource.IsNeedRefresh == 1)
        {
            if (loadSource.IsAllowRefresh == 0)
            {
                bundleManifest = bundleManifest_Local;
                if (bundleManifest_Local == null)
                {
                    BackToApp.Instance.BackMethod();
                    yield break;
                }
            }
            else if (loadSource.IsAllowRefresh == 1)
            {
                bundleManifest = bundleManifest_Net;
            }
            else if (loadSource.IsAllowRefresh == -1)
            {
                AlertUI.Instance.IsAgree = -1;
                AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NeedRefresh"].Head,
                                                GlobalControl.DocumentDic["NeedRefresh"].Content,
                                                "IsAllowRefresh"); 
                // Polls once per frame until the alert sets IsAgree, then restarts CheckVerson so
                // the decision is taken again on the current IsAllowRefresh.
                while (true)
                {
                    if (AlertUI.Instance.IsAgree == -1)
                    {
                        yield return null;
                    }
                    else
                    {
                        loadSource.StartCustomCoroutine(CheckVerson(callBack, bundlePathName));
                        yield break;
                    }
                }
            }
        }
        // Reached when no update is needed, in which case bundleManifest is the local one, or
        // after the choice was made above.
        loadSource.StartCustomCoroutine(LoadResource(callBack, bundlePathName));
    }

    /// <summary>
    /// 按版本检查结果加载资源（汽车、场景或普通资源）
    /// </summary>
    IEnumerator LoadResource(DownLoadCallBack callBack, string bundlePathName)
    {
        // 汽车资源：只判断是否需要重新下载，实际下载由CarBundleDownload完成
        if (bundlePathName.Equals(GlobalControl.CAR_ID + "/" + GlobalControl.CAR_ID))
        {
            // A car prefab already in the scene means nothing needs loading, so completion is
            // signalled directly.
            if (GameObject.Find(GlobalControl.CAR_ID + "Prefab") != null)
            {
                EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Car"));
                yield break;
            }
            // The ".bytes" file is the one downloadByte saves; with it present, a new download is
            // flagged only when an update exists and is allowed.
            if (File.Exists(Application.persistentDataPath + "/" + GlobalControl.CAR_ID + ".bytes"))
            {
                if (loadSource.IsNeedRefresh == 1)
                {
                    if (loadSource.IsAllowRefresh == 1)
                    {
                        isCarNeedRefesh = true;
                    }
                    else if (loadSource.IsAllowRefresh == 0)
                    {
                        isCarNeedRefesh = false;
                    }
                }
                else
                {
                    isCarNeedRefesh = false;
                }
                EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Car"));
                yield break;
            }

            // 本地没有汽车资源，必须下载
            loadSource.IsNeedRefresh = 1;
            isCarNeedRefesh = true;
            // The file is missing, so downloading is required: allowed continues, refused leaves
            // the app, and undecided asks the user.
            if (loadSource.IsAllowRefresh == 1)
            {
                EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Car"));
                yield break;
            }
            if (loadSource.IsAllowRefresh == 0)
            {
                BackToApp.Instance.BackMethod();
                yield break;
            }
            AlertUI.Instance.IsAgree = -1;
            AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NeedRefresh"].Head,
                                            GlobalControl.DocumentDic["NeedRefresh"].Content,
                                            "IsAllowRefresh");
            // Waits frame by frame for the answer: 1 continues to the download, 0 leaves the app.
            while (true)
            {
                if (AlertUI.Instance.IsAgree == 1)
                {
                    EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Car"));
                    yield break;
                }
                if (AlertUI.Instance.IsAgree == 0)
                {
                    BackToApp.Instance.BackMethod();
                    yield break;
                }
                yield return null;
            }
        }

        string url;
        // The server URL is used only when an update is both needed and allowed; every other case
        // reads from the device folder, matching the local manifest CheckVerson chose.
        if (loadSource.IsNeedRefresh == 1 && loadSource.IsAllowRefresh == 1)
        {
            url = GlobalControl.UrlAll + Utility.GetPlatformName();
        }
        else
        {
            url = "file:///" + Application.persistentDataPath;
        }
        // LoadFromCacheOrDownload reuses Unity's cache entry when this hash matches; a CRC of 0
        // skips the CRC check.
        Hash128 hash = bundleManifest.GetAssetBundleHash(bundlePathName);

        // 场景资源
        if (bundlePathName == GlobalControl.SceneBundleName)
        {
            if (GameObject.Find(GlobalControl.CAR_ID + "Prefab") != null)
            {
                EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Scene"));
                yield break;
            }
            // Even with matching manifests the cache may lack the scene, so IsNeedRefresh goes
            // back to -1 and SourceExistOrWaitAllowDownload sets it to 0 or 1 from the load
            // progress.
            if (loadSource.IsNeedRefresh == 0)
            {
                isSceneNeedRefesh = false;
                loadSource.IsNeedRefresh = -1;
                WWW sceneLoad = WWW.LoadFromCacheOrDownload(url + "/" + bundlePathName, hash, 0);
                loadSource.StartCustomCoroutine(SourceExistOrWaitAllowDownload(sceneLoad));
                while (loadSource.IsNeedRefresh == -1)
                {
                    yield return null;
                }
                // The scene request only probes the cache, so its bundle is released at once.
                if (sceneLoad.assetBundle != null)
                {
                    sceneLoad.assetBundle.Unload(false);
                }
            }
            else if (loadSource.IsNeedRefresh == 1)
            {
                // An update was refused, so the scene is treated as current and LoadResource
                // reruns, now taking the local URL and the probing branch.
                if (loadSource.IsAllowRefresh == 0)
                {
                    loadSource.IsNeedRefresh = 0;
                    isSceneNeedRefesh = false;
                    loadSource.StartCustomCoroutine(LoadResource(callBack, bundlePathName));
                    yield break;
                }
                isSceneNeedRefesh = true;
            }

            // IsNeedRefresh can be 1 either from CheckVerson or from the probe; either way the
            // code waits until the user's choice changes IsAllowRefresh from -1.
            if (loadSource.IsNeedRefresh == 1)
            {
                isSceneNeedRefesh = true;
                while (loadSource.IsAllowRefresh == -1)
                {
                    yield return null;
                }
                if (loadSource.IsAllowRefresh == 0)
                {
                    BackToApp.Instance.BackMethod();
                }
                else if (loadSource.IsAllowRefresh == 1)
                {
                    EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Scene"));
                }
            }
            else if (loadSource.IsNeedRefresh == 0)
            {
                if (isSceneNeedRefesh)
                {
                    if (loadSource.IsAllowRefresh == 1)
                    {
                        isSceneNeedRefesh = true;
                    }
                    else if (loadSource.IsAllowRefresh == 0)
                    {
                        isSceneNeedRefesh = false;
                    }
                }
                else
                {
                    isSceneNeedRefesh = false;
                }
                // The probe found the scene cached, so loading continues without a download.
                EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Scene"));
            }
            yield break;
        }

        // 普通资源
        WWW load = WWW.LoadFromCacheOrDownload(url + "/" + bundlePathName, hash, 0);
        yield return load;
        if (load.error != null)
        {
            // A failure while using the server manifest means the server lacks the bundle, so no
            // retry is offered.
            if (bundleManifest == bundleManifest_Net)
            {
                AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head,
                                            GlobalControl.DocumentDic["NoSource"].Content, "GoBack");
                yield break;
            }
            // Otherwise the local file was missing or unreadable, so a download is needed.
            loadSource.IsNeedRefresh = 1;
            if (loadSource.IsAllowRefresh == 1)
            {
                // Clearing the local manifest makes the rerun of CheckVerson pick the server
                // manifest.
                bundleManifest_Local = null;
                loadSource.StartCustomCoroutine(CheckVerson(callBack, bundlePathName));
                yield break;
            }
            if (loadSource.IsAllowRefresh == 0)
            {
                BackToApp.Instance.BackMethod();
                yield break;
            }
            AlertUI.Instance.IsAgree = -1;
            AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NeedRefresh"].Head,
                                            GlobalControl.DocumentDic["NeedRefresh"].Content,
                                            "IsAllowRefresh");
            while (true)
            {
                if (AlertUI.Instance.IsAgree == 1)
                {
                    bundleManifest_Local = null;
                    loadSource.StartCustomCoroutine(LoadResource(callBack, bundlePathName));
                    yield break;
                }
                if (AlertUI.Instance.IsAgree == 0)
                {
                    BackToApp.Instance.BackMethod();
                    yield break;
                }
                yield return null;
            }
        }
        // The callback runs before Unload(false), so assets it loads stay valid after the bundle
        // is released.
        if (callBack != null)
        {
            callBack(load);
        }
        load.assetBundle.Unload(false);
    }

    /// <summary>
    /// 判断缓存中是否已有资源，没有则提示用户是否允许下载
    /// </summary>
    IEnumerator SourceExistOrWaitAllowDownload(WWW load)
    {
        // Waits at most 5 frames for the request to start; a load still at 0 after that is treated
        // as not cached.
        int waitFrames = 0;
        while (load.progress == 0f && waitFrames < 5)
        {
            waitFrames++;
            yield return null;
        }
        // Progress above 0.5 this early is taken to mean the cache served the bundle; for example,
        // progress 0.0 for all 5 frames gives IsNeedRefresh = 1.
        if (load.progress > 0.5f)
        {
            loadSource.IsNeedRefresh = 0;
        }
        else
        {
            loadSource.IsNeedRefresh = 1;
            // The user is asked only when no choice exists yet; LoadResource waits on
            // IsAllowRefresh afterwards.
            if (loadSource.IsAllowRefresh == -1)
            {
                AlertUI.Instance.IsAgree = -1;
                AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NeedRefresh"].Head,
                                                GlobalControl.DocumentDic["NeedRefresh"].Content,
                                                "IsAllowRefresh");
            }
        }
    }

    /// <summary>
    /// 保存最新的Manifest至本地、记录当前汽车ID对应的Manifest中的版本
    /// </summary>
    public void SaveLocalManifest()
    {
        // Clears the stored choice so the next check asks again.
        loadSource.IsAllowRefresh = -1;
        // Written to the path LoadBundleManifest reads in its second step, so the next start
        // compares against this server manifest.
        File.WriteAllBytes(Application.persistentDataPath + "/" + Utility.GetPlatformName(), manifestBytes);

        string txtContent = string.Empty;
        if (!string.IsNullOrEmpty(newCurrentVersion))
        {
            carVersion[GlobalControl.CAR_ID] = newCurrentVersion;
        }
        // Each entry becomes one "id\thash\n" line; for example, {"123": "h1"} writes "123\th1\n".
        foreach (var kv in carVersion)
        {
            txtContent += kv.Key + "\t" + kv.Value;
            txtContent += "\n";
        }
        File.WriteAllText(Application.persistentDataPath + "/" + "CarVersion.txt", txtContent);
    }

    #endregion



    #region DownLoad

    /// <summary>
    /// 加载贴图资源
    /// </summary>
    /// <param name="load"></param>
    public void Texture_Interior_DownLoadCallBack(WWW load)
    {
        Texture2D tmp;
        // With CAR_ID "123" the assets are "123_main", "123_second" and "123_back".
        string prefix = GlobalControl.CAR_ID + "_";
        tmp = load.assetBundle.LoadAsset(prefix + "main") as Texture2D;
        // Only textures that load are stored, so a missing one keeps any earlier entry under its
        // key.
        if (tmp != null)
        {
            loadSource.DicTexture[prefix + "main"] = tmp;
        }
        tmp = load.assetBundle.LoadAsset(prefix + "second") as Texture2D;
        if (tmp != null)
        {
            loadSource.DicTexture[prefix + "second"] = tmp;
        }
        tmp = load.assetBundle.LoadAsset(prefix + "back") as Texture2D;
        if (tmp != null)
        {
            loadSource.DicTexture[prefix + "back"] = tmp;
        }
        EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Interior"));
    }

    /// <summary>
    /// 加载CarTest的贴图
    /// </summary>
    /// <param name="load"></param>
    public void Texture_CarTest_DownLoadCallBack(WWW load)
    {
        Texture2D tmp = load.assetBundle.LoadAsset("Road") as Texture2D;
        // Unlike the interior textures, these are stored even when null, replacing any earlier
        // entry.
        loadSource.DicTexture["Road"] = tmp;
        tmp = load.assetBundle.LoadAsset("RoadMask") as Texture2D;
        loadSource.DicTexture["RoadMask"] = tmp;
        tmp = load.assetBundle.LoadAsset("WindTunnel") as Texture2D;
        loadSource.DicTexture["WindTunnel"] = tmp;
        tmp = load.assetBundle.LoadAsset("WindTunnelMask") as Texture2D;
        loadSource.DicTexture["WindTunnelMask"] = tmp;
        tmp = load.assetBundle.LoadAsset("Light_1") as Texture2D;
        loadSource.DicTexture["Light_1"] = tmp;
        tmp = load.assetBundle.LoadAsset("Light_2") as Texture2D;
        loadSource.DicTexture["Light_2"] = tmp;
        EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("CarTest"));
    }

    /// <summary>
    /// 加载CarTest的音效
    /// </summary>
    /// <param name="load"></param>
    public void Sound_CarTest_DownLoadCallBack(WWW load)
    {
        // The engine clip is stored under its own name; a missing asset stores null.
        AudioClip audioClip = load.assetBundle.LoadAsset(AudioName.CarEngine) as AudioClip;
        loadSource.DicSound[AudioName.CarEngine] = audioClip;
        EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Sound"));
    }

    /// <summary>
    /// 加载地址表
    /// </summary>
    /// <param name="load"></param>
    public void Txt_Form_DownLoadCallBack(WWW load)
    {
        // For a TextAsset, ToString returns its text; the same string is stored under both
        // "province" and "city".
        string provinceData = load.assetBundle.LoadAsset(GlobalControl.FormName).ToString();
        loadSource.DicTxt["province"] = provinceData;
        loadSource.DicTxt["city"] = provinceData;
        EventManager.Instance().TriggerListener("CheckSource", new CheckSourceEvent("Form"));
    }
    #endregion



    #region Car

    /// <summary>
    /// 加载汽车资源
    /// 先下载汽车ID.bytes，放置于私有目录、加密存储
    /// </summary>
    public void CarBundleDownload(string bundleName)
    {
        loadSource.StartCustomCoroutine(downloadByte(bundleName));
    }

    IEnumerator downloadByte(string bundleName)
    {
        string path = string.Empty;
        // Without a pending refresh the saved file is read; otherwise the server copy at
        // <UrlAll><platform>/<CAR_ID>/<bundleName>.bytes is fetched.
        if (!isCarNeedRefesh)
        {
            path = "file:///" + Application.persistentDataPath + "/" + GlobalControl.CAR_ID + ".bytes";
            LoadState.Instance.LocalLoad();
            GlobalControl.newDown = false;
        }
        else
        {
            path = GlobalControl.UrlAll + Utility.GetPlatformName() + "/" + GlobalControl.CAR_ID + "/" + bundleName + ".bytes";
            LoadState.Instance.WWWLoad();
            GlobalControl.newDown = true;
        }
        WWW download = new WWW(path);
        // Registered with AssetBundleManager so it can follow this request while it runs.
        AssetBundleManager.AddDownload(bundleName, download);
        yield return download;
        if (download.error != null)
        {
            AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack");
            yield break;
        }

        byte[] encryptedData = download.bytes;
        if (isCarNeedRefesh)
        {
            // The still-encoded bytes are saved, so the next local load decodes them the same way.
            File.WriteAllBytes(Application.persistentDataPath + "/" + GlobalControl.CAR_ID + ".bytes", encryptedData);
        }
        byte[] decryptedData = Decryption(encryptedData);
       
        // The bundle is built from the decoded bytes in memory, not from a file.
        AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptedData);
        yield return request;
        analysedAB = request.assetBundle;
        if (analysedAB == null)
        {
            request = null;
            // Bytes read back from this device are fetched once more; fresh bytes that fail too
            // are a missing source.
            if (isCarNeedRefesh)
            {
                AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack");
                yield break;
            }
            // A failed local file is retried once from the server; if that copy fails too,
            // isCarNeedRefesh is already true and the alert above ends the attempt.
            isCarNeedRefesh = true;
            CarBundleDownload(GlobalControl.CAR_ID);
        }
        else
        {
            // Marks the car bundle as ready for readers that wait on AssetBundleManager.
            AssetBundleManager.isAnalysisFinish = true;
        }
    }

    /// <summary>
    /// 汽车AB包解密
    /// </summary>
    /// <param name="data">加密后的AB包字节流</param>
    /// <returns></returns>
    private byte[] Decryption(byte[] data)
    {
        // The bytes are copied first so the caller's array keeps the encoded data.
        byte[] decryData = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            decryData[i] = data[i];
        }
        string key = "DECRYPTION_KEY_PLACEHOLDER";
        packXor(decryData, decryData.Length, key);
        return decryData;
    }

    /// <summary>
    /// XORs each byte with the low 8 bits of a key character, cycling through the key; with a
    /// 3-character key, bytes 0–2 use characters 0–2 and byte 3 wraps to character 0. Applying it
    /// twice restores the input.
    /// </summary>
    private static void packXor(byte[] data, int length, string key)
    {
        int keyIndex = 0;
        for (int i = 0; i < length; ++i)
        {
            if (keyIndex >= key.Length)
            {
                keyIndex = 0;
            }
            data[i] ^= (byte)key[keyIndex++];
        }
    }

    /// <summary>
    /// 获取汽车AB包
    /// </summary>
    /// <returns></returns>
    public AssetBundle GetAB()
    {
        // Returns null until downloadByte has loaded a bundle.
        return analysedAB;
    }
    #endregion
}
