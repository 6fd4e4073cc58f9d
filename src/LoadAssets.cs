/*
 * StartLoad is a coroutine. It clears AssetBundleManager.isAnalysisFinish and starts the car
 * bundle download, then yields each frame until the flag is set again. After that it builds and
 * initialises the car and ends with LoadState.FinishLoad.
 */
using System.Collections;
using UnityEngine;
using AssetBundles;

/// <summary>
/// Brings the car on: its bundle is downloaded (or read back) and decrypted, "<carid>Prefab" is
/// instantiated, becomes the current car and is initialised, and the scene's helpers start.
/// </summary>
public class LoadAssets : MonoBehaviour
{
    public IEnumerator StartLoad(string url, string carID, string prefabName)
    {
        // The flag is cleared first, so a flag left set by an earlier load does not end the wait
        // at once.
        AssetBundleManager.isAnalysisFinish = false;
        LoadSource.Instance.loadSourceTool_ByAB.CarBundleDownload(carID);
        while (!AssetBundleManager.isAnalysisFinish)
        {
            yield return null;
        }

        AssetBundle carBundle = LoadSource.Instance.loadSourceTool_ByAB.GetAB();
        GameObject carObject = Instantiate(carBundle.LoadAsset<GameObject>(prefabName));
        carObject.name = prefabName;
        // Unload(false) frees the bundle but keeps the instantiated car and the assets it uses.
        carBundle.Unload(false);

        // The CarBase for carID must already be in CarDic; a missing ID throws
        // KeyNotFoundException.
        CarBase car = MyCarManager.Instance().CarDic[carID];
        car.CarModel = carObject.transform.Find(TableManager.Instance().FindData<CarNodeTable>(CarNodeName.CarModel).NodePath);
        MyCarManager.Instance().CurrentCar = car;
        UImanager uiManager = UImanager.Instance();
        uiManager.mainMenu.GetComponent<MainMenu>().Init();
        car.InitCar();

        ARreset.Instance().Init();
        uiManager.mainCanvas.transform.Find("arrow").GetComponent<Arrow>().Init();
        carObject.GetComponentInChildren<ArrowEnable>().Init();
        FindObjectOfType<DriveCar>().Init();
        uiManager.windowAddCar.GetComponent<ChangeCar>().InitCarList();
        foreach (UIFollowEffect follow in FindObjectsOfType<UIFollowEffect>())
        {
            follow.FollowStart();
        }
        // Only after every helper is set up does the loading UI close and gameState become
        // "ingame".
        LoadState.Instance.FinishLoad();
    }
}
