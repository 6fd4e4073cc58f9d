/*
 * Holds one car's identity, model transform and hot-point table, and builds the car's scene and UI
 * from data that LoadSource has already loaded. Behaviour lives in BaseComponent objects stored
 * one per COMPONENT_TYPE. InitCar adds four components, then runs Init steps that read them and
 * uiManager, which SetOwnerCar supplies first. Several steps take textures and info lists out of
 * LoadSource and remove or clear them there, so running InitCar again needs a fresh load. Update
 * forwards each frame to every component, and DestoryCar takes the scene objects and components
 * down again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class CarBase
{

    /// <summary>
    /// Car's ID
    /// </summary>
    private string carId;
    /// <summary>
    /// Car's name
    /// </summary>
    private string carKind;
    /// <summary>
    /// Car's prefab
    /// </summary>
    private Transform carModel;

    public bool canCarClickAni = true;

    /// <summary>
    /// Car's uiManager object
    /// </summary>
    public UImanager uiManager;
    /// <summary>
    /// The dictionary of hot point's info
    /// </summary>
    private Dictionary<string, HotPointInfo> hotPointDic;
    /// <summary>
    /// The dictionary of components
    /// </summary>
    private Dictionary<COMPONENT_TYPE, BaseComponent> componentDictionary;

    /// <summary>
    /// Construct function of CarBase
    /// </summary>
    /// <param name="id">Car's ID</param>
    /// <param name="name">Car's kind</param>
    public CarBase(string id, string name)
    {
        carId = id;
        carKind = name;
        componentDictionary = new Dictionary<COMPONENT_TYPE, BaseComponent>();
        hotPointDic = new Dictionary<string, HotPointInfo>();
    }

    public string CarId
    {
        get
        {
            return carId;
        }

        set
        {
            carId = value;
        }
    }

    public string CarKind
    {
        get
        {
            return carKind;
        }

        set
        {
            carKind = value;
        }
    }

    public Transform CarModel
    {
        get
        {
            return carModel;
        }

        set
        {
            carModel = value;
        }
    }

    public Dictionary<string, HotPointInfo> HotPointDic
    {
        get
        {
            return hotPointDic;
        }

        set
        {
            hotPointDic = value;
        }
    }

    /// <summary>
    /// Init the car data
    /// </summary>
    public void InitCar()
    {
        // SetOwnerCar returns the UI manager, which must be assigned before the Init steps below
        // because all of them read uiManager.
        uiManager = UImanager.Instance().SetOwnerCar(this);
        //Add components for this
        AddComponent<ModelComponent>();
        AddComponent<DriveComponent>();
        AddComponent<AnimatorComponent>();
        AddComponent<ModifyDataComponent>();

        //Init the car in scene
        InitOutCar();
        InitInCar();
        //Init the hotpoints in scene
        InitHotPoint();
        //Init the sound in scene
        InitSound();
        //Init the text in scene
        InitText();
        //Init the car in scene
        InitCarTest();
        //Init the form
        InitForm();
        // Bundles are unloaded only after every Init step has taken its assets out of LoadSource.
        Tool.Instance().StartCustomCoroutine(ClearBundle());
    }

    public IEnumerator ClearBundle()
    {
        AssetBundles.AssetBundleManager.UnloadAllAssetBundleWithoutScene();
        while (true)
        {
            // Destroys objects named AssetBundleManager one per frame until Find returns none.
            GameObject go = GameObject.Find("AssetBundleManager");
            if (go != null)
            {
                GameObject.Destroy(go);
                // Destroy is deferred to the end of the frame, so without this yield the next Find
                // would return the same object again and the loop would never end.
                yield return null;
            }
            else
            {
                break;
            }
        }
    }

    public void InitModel()
    {

    }
    /// <summary>
    /// Init the car outsied
    /// </summary>
    public void InitOutCar()
    {
        InitColor();
        InitHub();

    }
    /// <summary>
    ///Init the car inside 
    /// </summary>
    public void InitInCar()
    {
        Texture2D t;
        // Each texture is looked up by car ID plus a suffix, so car ID "A3" gives "A3_main". When
        // present and non-null, it goes to the AllResources component two parents above carModel
        // and is removed from DicTexture. A null entry stays in the dictionary.
        if (LoadSource.Instance.DicTexture.ContainsKey(carId + "_main"))
        {
            t = LoadSource.Instance.DicTexture[carId + "_main"];
            if (t != null)
            {
                carModel.parent.parent.GetComponent<AllResources>().main_Texture = t;
                LoadSource.Instance.DicTexture.Remove(carId + "_main");
            }
        }

        if (LoadSource.Instance.DicTexture.ContainsKey(carId + "_second"))
        {
            t = LoadSource.Instance.DicTexture[carId + "_second"];
            if (t != null)
            {
                carModel.parent.parent.GetComponent<AllResources>().second_Texture = t;
                LoadSource.Instance.DicTexture.Remove(carId + "_second");
            }
        }

        if (LoadSource.Instance.DicTexture.ContainsKey(carId + "_back"))
        {
            t = LoadSource.Instance.DicTexture[carId + "_back"];
            if (t != null)
            {
                carModel.parent.parent.GetComponent<AllResources>().back_Texture = t;
                LoadSource.Instance.DicTexture.Remove(carId + "_back");
            }
        }

    }
    /// <summary>
    /// Init the hot point in car
    /// </summary>
    public void InitHotPoint()
    {
        // The in-car canvas is found under the Gyro Control object, so that object must exist when
        // this runs.
        uiManager.InCarCanvas = GameObject.Find("Gyro Control").transform.Find("InCarBall/InCarCanvas").gameObject;
        Transform parent = uiManager.InCarCanvas.transform.Find("HotPoint");
        Transform hotPointWinP = uiManager.windowHotPoint.transform;
        Dictionary<string, HotPointInfo> dic = LoadSource.Instance.loadSourceTool_ByWWWNormal.CurrentPointInfo;
        // pointlist is static, so it is cleared to drop points from a previous car.
        HotPoint.pointlist.Clear();
        foreach (KeyValuePair<string, HotPointInfo> keyValue in dic)
        {
            // A point's panel is looked up first under the hot-point window by its part name, then
            // under the in-car HotPoint node; the part must exist in one of them or the next Find
            // throws.
            Transform currentPanel = hotPointWinP.Find(keyValue.Value.part);
            if (currentPanel == null)
            {
                currentPanel = parent.Find(keyValue.Value.part);
            }
            // The slot named by number plus "_point" is renamed to the point's name and activated,
            // so number 4 uses "4_point". Because hotPointDic is keyed by that name, two points
            // with the same name keep only the later info.
            Transform point = currentPanel.Find(keyValue.Value.number + "_point");
            point.name = keyValue.Value.name;
            point.gameObject.SetActive(true);
            hotPointDic[keyValue.Value.name] = keyValue.Value;
            point.gameObject.AddComponent<HotPoint>().Init();
        }
    }

    /// <summary>
    /// Init the hubs in scene
    /// </summary>
    public void InitHub()
    {
        // RemouldMenu.list is static and is cleared before the hub buttons are initialised.
        RemouldMenu.list.Clear();
        Transform parent = uiManager.windowHub.transform.GetChild(0).GetChild(0).GetChild(0);
        // Each hub button i needs a matching Wheels_i sibling of the wheel parent. All of them are
        // hidden here, so with 3 buttons Wheels_0 to Wheels_2 are hidden and only Wheels_0 is
        // shown again below.
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).GetComponent<RemouldItemButton>().Init();
            GetComponent<ModelComponent>().Wheel_Parent.parent.Find("Wheels_" + i).gameObject.SetActive(false);
        }
        GetComponent<ModelComponent>().Wheel_Parent.parent.Find("Wheels_" + 0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Init the colors in scene
    /// </summary>
    public void InitColor()
    {
        uiManager.windowColor.GetComponent<LogOfButton>().Init();
    }

    public void InitSound()
    {
        AudioManager.Instance().InitSoundInfo();
    }

    /// <summary>
    /// Init the exibition data in scene
    /// </summary>
    public void InitText()
    {
        InitPrice();
        InitEvaluate();
        InitAdvertise();
    }
    /// <summary>
    /// Init the price's grid
    /// </summary>
    public void InitPrice()
    {
        Transform parent = uiManager.windowPrice.transform.Find("Mask/Grid");
        // Child 0 is a template: one clone per price is added, then the template is destroyed.
        Transform originalCell = parent.GetChild(0);
        List<PriceInfo> prices = LoadSource.Instance.loadSourceTool_ByWWWNormal.CurrentPriceInfo;
        for (int i = 0; i < prices.Count; i++)
        {
            Transform cell = GameObject.Instantiate(originalCell.gameObject).transform;
            cell.SetParent(parent);
            cell.Find("Price").GetComponent<Text>().text = prices[i].price;
            cell.Find("Detail").GetComponent<Text>().text = prices[i].info;
            cell.name = i.ToString();
            cell.localScale = Vector3.one;
        }

        GameObject.Destroy(originalCell.gameObject);

        // With cellSize.x 200, spacing 20 and 5 prices, cellWidth is 220. The viewport shows at
        // most 3 cells: 220 * 3 - 20 = 640, and the grid is 220 * 5 - 20 = 1080 wide. The grid
        // then sits at x = 540 - 320 = 220 inside the viewport.
        float viewportWidth, gridWidth;
        float cellWidth = parent.GetComponent<GridLayoutGroup>().cellSize.x;
        cellWidth += parent.GetComponent<GridLayoutGroup>().spacing.x;
        float cellCount = prices.Count;
        // With 3 or fewer prices the viewport and grid widths are equal and the grid offset is
        // zero.
        viewportWidth = cellWidth * (cellCount > 3 ? 3f : cellCount) - parent.GetComponent<GridLayoutGroup>().spacing.x;
        parent.parent.localPosition = new Vector3(0, 0, 0);
        parent.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, viewportWidth);
        gridWidth = cellWidth * cellCount - parent.GetComponent<GridLayoutGroup>().spacing.x;
        parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, gridWidth);
        parent.localPosition = new Vector3(gridWidth / 2 - viewportWidth / 2, 0, 0);
        // The outer grid's cell width follows the viewport so the price panel matches the visible
        // cells.
        parent.parent.parent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(viewportWidth, parent.parent.parent.GetComponent<GridLayoutGroup>().cellSize.y);

        uiManager.BtnsDic[ButtonName.BtnPrice].btnGO.GetComponent<UIElasticityEffet>().ResetState();
        uiManager.BtnsDic[ButtonName.BtnPrice].btnGO.GetComponent<UIElasticityEffet>().Close();
        // Clearing the shared list means the prices are used up by this call.
        LoadSource.Instance.loadSourceTool_ByWWWNormal.CurrentPriceInfo.Clear();
    }
    /// <summary>
    /// Init the evaluate Image
    /// </summary>
    public void InitEvaluate()
    {
        uiManager.mainCanvas = GameObject.Find("MainCanvas");
        Transform parentBillCanvas = uiManager.mainCanvas.transform.Find("BillUI");
        List<EvaluateInfo> evaluations = LoadSource.Instance.loadSourceTool_ByWWWNormal.CurrentEvaluateInfo;
        // Billboard texts are read from the current car's model through MyCarManager, under
        // CARItem/Billboard.
        Transform textParent = MyCarManager.Instance().CurrentCar.CarModel.Find("CARItem/Billboard");

        Transform score = parentBillCanvas.Find("score");
        Transform people = parentBillCanvas.Find("people");
        Transform Mask = parentBillCanvas.Find("ScrollView/Viewport/Content/mask");
        // Entry 0 holds the overall score (info) and the people count (text). Later entries hold a
        // 1-based billboard slot in info (parsed as int) and the review text.
        score.GetComponent<Text>().text = evaluations[0].info;
        people.GetComponent<Text>().text = evaluations[0].text;
        for (int i = 1; i < evaluations.Count; i++)
        {
            // Info "3" writes the text into billboard child 2 and shows it; a slot below 1 or
            // beyond the child count throws.
            int slot = int.Parse(evaluations[i].info);
            textParent.GetChild(slot - 1).GetComponent<Text>().text = evaluations[i].text;
            textParent.GetChild(slot - 1).gameObject.SetActive(true);
            if (textParent.GetChild(i - 1).GetComponent<Text>().text == string.Empty)
                textParent.GetChild(i - 1).gameObject.SetActive(false);
        }
        textParent.GetComponent<BillboardEngine>().InitTransform();
        textParent.GetComponent<BillboardEngine>().SetBillboardTarget();

        // The list needs at least entry 0. The score is parsed with the invariant culture, so it
        // must use a dot decimal, and it is read on a scale of 5: "4.5" fills the mask to 4.5 / 5
        // = 0.9.
        float scoreValue = float.Parse(score.GetComponent<Text>().text, System.Globalization.CultureInfo.InvariantCulture);
        Mask.GetComponent<Image>().fillAmount = scoreValue / 5;
        LoadSource.Instance.loadSourceTool_ByWWWNormal.CurrentEvaluateInfo.Clear();
    }
    public void InitAdvertise()
    {

    }
    /// <summary>
    /// Init the car in a test scene
    /// </summary>
    public void InitCarTest()
    {
        // The dictionary indexer throws KeyNotFoundException for a missing key, so Road, RoadMask,
        // WindTunnel, WindTunnelMask and Light_1 must all be loaded.
        GetComponent<ModelComponent>().Road.GetComponent<Renderer>().material.SetTexture("_MainTex", LoadSource.Instance.DicTexture["Road"]);
        GetComponent<ModelComponent>().Road.GetComponent<Renderer>().material.SetTexture("_DetaildMap", LoadSource.Instance.DicTexture["RoadMask"]);
        GetComponent<ModelComponent>().WindTunnel.GetComponent<Renderer>().material.SetTexture("_MainTex", LoadSource.Instance.DicTexture["WindTunnel"]);
        GetComponent<ModelComponent>().WindTunnel.GetComponent<Renderer>().material.SetTexture("_DetaildMap", LoadSource.Instance.DicTexture["WindTunnelMask"]);
        AllResources.Instance.backMat.SetTexture("_MainTex", LoadSource.Instance.DicTexture["Light_1"]);

        // Only the four road and wind-tunnel textures are removed; Light_1 stays in DicTexture.
        LoadSource.Instance.DicTexture.Remove("Road");
        LoadSource.Instance.DicTexture.Remove("RoadMask");
        LoadSource.Instance.DicTexture.Remove("WindTunnel");
        LoadSource.Instance.DicTexture.Remove("WindTunnelMask");
    }

    /// <summary>
    /// Init car's Form
    /// </summary>
    public void InitForm()
    {
        uiManager.BtnsDic[ButtonName.BtnEnquiry].window.GetComponent<EnquiryUI>().Init();
        uiManager.BtnsDic[ButtonName.BtnBookDrive].window.GetComponent<TryDriveUI>().Init();
        uiManager.BtnsDic[ButtonName.BtnAgency].window.GetComponent<DealerUI>().Init();
    }
    public void Update()
    {
        // CarBase is a plain class, so this must be called from outside each frame; it runs every
        // component in dictionary order.
        foreach (KeyValuePair<COMPONENT_TYPE, BaseComponent> keyValue in componentDictionary)
        {
            keyValue.Value.Update();
        }
    }


    public void DestoryCar()
    {
        // With no ModelComponent there is nothing to tear down, and because the components are
        // removed at the end, a second call returns here.
        if (this.GetComponent<ModelComponent>() == null) return;
        GameObject.Destroy(this.GetComponent<ModelComponent>().CarPrefab.gameObject);
        GameObject.Destroy(this.GetComponent<ModelComponent>().InCarBall.gameObject);
        uiManager.windowColor.GetComponent<LogOfButton>().ResetColor();
        Transform parent;
        foreach (ModifyData modifyData in this.GetComponent<ModifyDataComponent>().dataList)
        {
            // Child 0 of each list is kept and the rest destroyed; Destroy takes effect after the
            // frame, so childCount stays fixed while the loop runs.
            parent = modifyData.window.GetChild(0).GetChild(0).GetChild(0);
            for (int i = 1; i < parent.childCount; i++)
            {
                GameObject.Destroy(parent.GetChild(i).gameObject);
            }
        }
        parent = uiManager.modifyMenu.transform;
        for (int i = 1; i < parent.childCount; i++)
        {
            GameObject.Destroy(parent.GetChild(i).gameObject);
        }

        parent = uiManager.windowPrice.transform.Find("Mask/Grid");
        for (int i = 1; i < parent.childCount; i++)
        {
            GameObject.Destroy(parent.GetChild(i).gameObject);
        }

        // Components are removed and CurrentCar cleared last because the steps above still read
        // them.
        RemoveComponent(COMPONENT_TYPE.ModelComponent);
        RemoveComponent(COMPONENT_TYPE.DriveComponent);
        RemoveComponent(COMPONENT_TYPE.AnimatorComponent);
        RemoveComponent(COMPONENT_TYPE.ModifyDataComponent);

        MyCarManager.Instance().CurrentCar = null;
    }

    /// <summary>
    /// Get the target componet 
    /// </summary>
    /// <typeparam name="T">the name of component</typeparam>
    /// <returns></returns>
    public T GetComponent<T>() where T : BaseComponent
    {
        // A linear scan returns the first component of type T or a subclass, or null if none; the
        // dictionary key is not used.
        foreach (KeyValuePair<COMPONENT_TYPE, BaseComponent> keyValue in componentDictionary)
        {
            if (keyValue.Value is T)
            {
                return keyValue.Value as T;
            }
        }
        return null;
    }

    public T AddComponent<T>() where T : BaseComponent, new()
    {
        T t = new T();
        t.Owner = this;

        // If the type is already present, the stored component stays; the new one is still
        // initialised and returned but is not stored.
        if (!componentDictionary.ContainsKey(t.ComponentType))
        {
            componentDictionary[t.ComponentType] = t;
        }

        t.InitComponent();
        return t;
    }

    public bool RemoveComponent(COMPONENT_TYPE type)
    {
        // Returns false when no component of that type is stored.
        if (!componentDictionary.ContainsKey(type))
        {
            return false;
        }
        componentDictionary.Remove(type);
        return true;
    }


}
