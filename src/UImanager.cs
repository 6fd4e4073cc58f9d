/*
 * Instance lazily creates one shared UImanager, which is not a Unity object. Init must run once
 * SceneAR's MainCanvas exists. It finds each menu and window by child name, clears the click state
 * and builds BtnsDic. BtnsDic holds one BtnBase per ButtonName key, each given this manager, its
 * key, its menu button and its window or null. SetOwnerCar then points the manager at the car on
 * show. RecoverUI and FirstDegreeMenuOpenOrClose both act only on mainMenu.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SceneAR's MainCanvas: its menus and windows, one Btn* handler per ButtonName key, the menu's
/// click state and the car that owns the UI.
/// </summary>
public class UImanager
{
    private static UImanager m_Instance;

    public GameObject mainCanvas;
    public GameObject mainMenu;
    public GameObject modifyMenu;
    public GameObject testMenu;
    public GameObject backapp;
    public GameObject windowColor;
    public GameObject windowHub;
    public GameObject windowPrice;
    public GameObject windowAddCar;
    public GameObject windowEvaluate;
    public GameObject windowEvaluateUI;
    public GameObject windowShare;
    public GameObject windowAgency;
    public GameObject windowBookDrive;
    public GameObject windowEnquiry;
    public GameObject windowHotPoint;
    public GameObject InCarCanvas;

    /// <summary>
    /// The car on show and its prefab, which holds AllResources.
    /// </summary>
    public CarBase car;
    public GameObject carPrefab;

    public Dictionary<string, BtnBase> BtnsDic;
    public GameObject CurrentButton;
    public GameObject LastButton;
    public GameObject CurrentFirstButton;
    public GameObject CurrentSecondButton;
    /// <summary>
    /// The ButtonName of the open window, or empty when none is open.
    /// </summary>
    public string CurrentWindowLinkName = string.Empty;

    public static UImanager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new UImanager();
        }
        return m_Instance;
    }

    public void Init()
    {
        // GameObject.Find only finds active objects and returns null otherwise, so the next line
        // throws if Init runs before SceneAR's MainCanvas is loaded and active.
        mainCanvas = GameObject.Find("MainCanvas");
        Transform canvas = mainCanvas.transform;
        // Transform.Find also finds inactive children, so windows that start inactive, such as
        // windowShare or BillUI, are still found. A name that is missing throws at .gameObject.
        mainMenu = canvas.Find("mainMenu").gameObject;
        modifyMenu = canvas.Find("Modify").gameObject;
        testMenu = canvas.Find("Test").gameObject;
        backapp = canvas.Find("backapp").gameObject;
        windowColor = canvas.Find("windowColor").gameObject;
        windowHub = canvas.Find("windowHub").gameObject;
        windowPrice = canvas.Find("windowPrice").gameObject;
        windowAddCar = canvas.Find("windowAddCar").gameObject;
        windowEvaluate = canvas.Find("Billboard").gameObject;
        windowEvaluateUI = canvas.Find("BillUI").gameObject;
        windowShare = canvas.Find("windowShare").gameObject;
        windowAgency = canvas.Find("windowAgency").gameObject;
        windowBookDrive = canvas.Find("windowBookDrive").gameObject;
        windowEnquiry = canvas.Find("windowEnquiry").gameObject;

        // The click state is cleared here, so a canvas built again starts with no button or window
        // selected.
        CurrentButton = null;
        LastButton = null;
        CurrentFirstButton = null;
        CurrentSecondButton = null;
        CurrentWindowLinkName = string.Empty;

        // A fresh dictionary on each Init drops any handlers that were bound to an earlier
        // canvas's buttons.
        BtnsDic = new Dictionary<string, BtnBase>();
        Add(new BtnModify(this, ButtonName.BtnModify, Button(ButtonName.BtnModify), null));
        Add(new BtnHotPoint(this, ButtonName.BtnHotPoint, Button(ButtonName.BtnHotPoint), null));
        Add(new BtnEvaluate(this, ButtonName.BtnEvaluate, Button(ButtonName.BtnEvaluate), windowEvaluate));
        Add(new BtnTest(this, ButtonName.BtnTest, Button(ButtonName.BtnTest), null));
        Add(new BtnShare(this, ButtonName.BtnShare, Button(ButtonName.BtnShare), windowShare));
        Add(new BtnBookDrive(this, ButtonName.BtnBookDrive, Button(ButtonName.BtnBookDrive), windowBookDrive));
        Add(new BtnAgency(this, ButtonName.BtnAgency, Button(ButtonName.BtnAgency), windowAgency));
        Add(new BtnEnquiry(this, ButtonName.BtnEnquiry, Button(ButtonName.BtnEnquiry), windowEnquiry));
        Add(new BtnPrice(this, ButtonName.BtnPrice, Button(ButtonName.BtnPrice), windowPrice));
        Add(new BtnSelectCar(this, ButtonName.BtnSelectCar, Button(ButtonName.BtnSelectCar), windowAddCar));
        Add(new BtnRecover(this, ButtonName.BtnRecover, Button(ButtonName.BtnRecover), null));
        // The four test buttons sit under testMenu, so Button finds them only in its fallback
        // search after mainMenu.
        Add(new BtnSecondAccelerateSpeedTest(this, ButtonName.BtnAccSpeed, Button(ButtonName.BtnAccSpeed), null));
        Add(new BtnSecondDecelerateSpeedTest(this, ButtonName.BtnDecSpeed, Button(ButtonName.BtnDecSpeed), null));
        Add(new BtnSecondWindTunnelTest(this, ButtonName.BtnWindTunnelTest, Button(ButtonName.BtnWindTunnelTest), null));
        Add(new BtnSecondEnduranceMileage(this, ButtonName.BtnEnduranceMileage, Button(ButtonName.BtnEnduranceMileage), null));
        // The modify buttons are made per car by ModifyDataComponent, which hands them on through
        // MainMenu.SetModifyBtnObj.
        Add(new BtnSecondColor(this, ButtonName.BtnColor, null, windowColor));
        Add(new BtnSecondHub(this, ButtonName.BtnHub, null, windowHub));

        // Clicking backapp, through EventTriggerListener, runs RecoverUI and so returns the menus
        // to their resting state.
        EventTriggerListener.Get(backapp).onClick = delegate (GameObject go) { RecoverUI(); };
    }

    void Add(BtnBase btn)
    {
        // Assigning through the indexer lets a later button with the same btnName replace an
        // earlier one instead of throwing.
        BtnsDic[btn.btnName] = btn;
    }

    GameObject Button(string name)
    {
        // The search looks in mainMenu first, then in testMenu. A name found in neither leaves btn
        // null, and the return throws a NullReferenceException.
        Transform btn = mainMenu.transform.Find(name);
        if (btn == null)
        {
            btn = testMenu.transform.Find(name);
        }
        return btn.gameObject;
    }

    public UImanager SetOwnerCar(CarBase owner)
    {
        car = owner;
        // CarModel sits two levels below the prefab root, at root/base/CarModel. So parent.parent
        // is the root that carries AllResources.
        carPrefab = owner.CarModel.parent.parent.gameObject;
        // The exterior hotspot canvas is the owner car's own CARItem/HotPoint, so windowHotPoint
        // changes with each call.
        windowHotPoint = owner.CarModel.Find("CARItem/HotPoint").gameObject;
        // Returning this lets a caller chain further calls on the manager.
        return this;
    }

    /// <summary>
    /// Closes the open window and menus and selects the recover button.
    /// </summary>
    public void RecoverUI()
    {
        mainMenu.GetComponent<MainMenu>().RecoverMenu();
    }

    public void FirstDegreeMenuOpenOrClose(bool isOpen)
    {
        mainMenu.SetActive(isOpen);
    }
}
