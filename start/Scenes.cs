// The placeholder scenes and prefabs that Unity's editor would hold: only the objects, names and
// fields that the scripts look up, wired as the Inspector would.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Start
{
    public static class Scenes
    {
        /// <summary>
        /// CarSelect's Inspector IDs, which the editor uses instead of the phone app's SetID.
        /// </summary>
        public static string TestCarID = string.Empty;
        public static string TestMediaID = string.Empty;

        public static void Register()
        {
            // RegisterPrefab hands back a GameObject that the closures below capture. This way
            // every car shares one hotspot panel and SceneAR's Billboard gets the billboard item.
            // Both must exist before the car and scene builders are registered.
            GameObject hotspotPanel = Host.RegisterPrefab("HotPimgCanvas", BuildHotspotPanel);
            GameObject billboardItem = Host.RegisterPrefab("BillboardItem", BuildBillboardItem);
            // The two cars differ in paint list, roof paints and wheel sets. 1001 has three paints
            // with roof materials and three wheel sets. 1002 has two paints, no roof and two wheel
            // sets.
            Host.RegisterPrefab("1001Prefab", root => BuildCar(root, hotspotPanel, new[] { "Red", "White", "Black" }, true, 3));
            Host.RegisterPrefab("1002Prefab", root => BuildCar(root, hotspotPanel, new[] { "Blue", "Silver" }, false, 2));
            Host.RegisterScene("Start", BuildStart);
            Host.RegisterScene("SceneAR", () => BuildSceneAR(billboardItem));
        }

        /// <summary>
        /// UI creates the object with a RectTransform from the start, as UI elements need. Obj
        /// gives a plain Transform.
        /// </summary>
        static GameObject UI(string name, Transform parent, params Type[] components)
        {
            return Place(new GameObject(name, typeof(RectTransform)), parent, components);
        }

        static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            return Place(new GameObject(name), parent, components);
        }

        static GameObject Place(GameObject go, Transform parent, Type[] components)
        {
            if (parent != null)
            {
                // With worldPositionStays set to false, the child keeps its local position,
                // rotation and scale instead of being adjusted to hold its world placement.
                go.transform.SetParent(parent, false);
            }
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        static Text Label(string name, Transform parent, string text = "")
        {
            // UI adds the Text component and GetComponent fetches it back, so the returned label
            // is the one on the new object.
            Text label = UI(name, parent, typeof(Text)).GetComponent<Text>();
            label.text = text;
            return label;
        }

        static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        static GridLayoutGroup Grid(GameObject go, float cellWidth, float spacing)
        {
            GridLayoutGroup grid = go.AddComponent<GridLayoutGroup>();
            // Cells are always 100 high, and callers vary only width and horizontal spacing. For
            // example, Grid(mainMenu, 150, 10) lays out 150 by 100 cells with 10 between them.
            grid.cellSize = new Vector2(cellWidth, 100);
            grid.spacing = new Vector2(spacing, 0);
            return grid;
        }

        /// <summary>
        /// A menu button: Select (child 0), Text and Icon, as MainMenu.SetIconSelect expects.
        /// </summary>
        static GameObject MenuButton(string name, Transform parent, string text)
        {
            GameObject btn = UI(name, parent, typeof(Image));
            // 150 by 100 matches the cell size of the menu grids that these buttons are placed in.
            btn.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 100);
            // Select is built inactive, so every new button starts out showing as unselected.
            Inactive(UI("Select", btn.transform, typeof(Image)));
            Label("Text", btn.transform, text);
            UI("Icon", btn.transform, typeof(Image));
            return btn;
        }

        static UIElasticityEffet Elastic(GameObject btn, Transform list)
        {
            UIElasticityEffet elastic = btn.AddComponent<UIElasticityEffet>();
            elastic.gridParent = list;
            // With a null list, as for the second-level template, gp is set to null instead of
            // calling GetComponent on null.
            elastic.gp = list == null ? null : list.GetComponent<GridLayoutGroup>();
            return elastic;
        }

        /// <summary>
        /// An entry with a selection mark (child 0) and its name label: Select/Info/Text.
        /// </summary>
        static GameObject Entry(string name, Transform parent)
        {
            GameObject entry = UI(name, parent, typeof(Image));
            GameObject select = Inactive(UI("Select", entry.transform, typeof(Image)));
            // Info and its Text both sit inside the inactive Select, and Info is inactive too. So
            // the name shows only after both Select and Info are switched on.
            Label("Text", Inactive(UI("Info", select.transform)).transform);
            UI("Icon", entry.transform, typeof(Image));
            return entry;
        }

        /// <summary>
        /// ScrollView/Viewport/Grid, the first child of a window, with a viewport wide enough for
        /// two entries.
        /// </summary>
        static Transform ScrollGrid(Transform window)
        {
            GameObject view = UI("ScrollView", window, typeof(ScrollRectRewrite));
            GameObject viewport = UI("Viewport", view.transform);
            // A width of 210 is two 100-wide cells plus one 10 gap, so the viewport fits exactly
            // two entries side by side.
            viewport.GetComponent<RectTransform>().sizeDelta = new Vector2(210, 100);
            GameObject grid = UI("Grid", viewport.transform);
            Grid(grid, 100, 10);
            // The ScrollRect's content is the Grid, so scrolling moves the entries and leaves the
            // viewport in place.
            view.GetComponent<ScrollRect>().content = grid.GetComponent<RectTransform>();
            return grid.transform;
        }

        static Dropdown Choice(string name, Transform parent, string placeholder, bool agency = false)
        {
            // With agency set, the object carries DropdownAgency instead of a plain Dropdown, and
            // the next line fetches it as a Dropdown.
            GameObject go = UI(name, parent, agency ? typeof(DropdownAgency) : typeof(Dropdown));
            Dropdown dropdown = go.GetComponent<Dropdown>();
            dropdown.captionText = Label("Label", go.transform);
            // The template starts inactive and holds one Item. That Item's label serves as both
            // the item's text and the dropdown's itemText, so each option's name goes into it.
            GameObject template = Inactive(UI("Template", go.transform));
            dropdown.template = template.GetComponent<RectTransform>();
            GameObject item = UI("Item", template.transform, typeof(Dropdown.DropdownItem));
            Text itemLabel = Label("Item Label", item.transform);
            item.GetComponent<Dropdown.DropdownItem>().text = itemLabel;
            dropdown.itemText = itemLabel;
            Label("Address", item.transform);
            // A non-null placeholder becomes option 0, and RefreshShownValue writes it into the
            // caption at once. A null placeholder leaves the options empty.
            if (placeholder != null)
            {
                dropdown.options.Add(new Dropdown.OptionData(placeholder));
                dropdown.RefreshShownValue();
            }
            return dropdown;
        }

        /// <summary>
        /// Fills the province, city and dealer choices and the confirm and close buttons that every
        /// FormUI uses. Only a TryDriveUI also gets a car type choice and name and phone fields.
        /// </summary>
        static void Form(FormUI form)
        {
            Transform t = form.transform;
            form.provinceDropdown = Choice("Province", t, "请选择省份");
            form.cityDropdown = Choice("City", t, "请选择市（区）");
            form.dealerDropdown = Choice("Dealer", t, "请选择经销商", true);
            form.confirmButton = UI("Confirm", t, typeof(Image));
            form.closeButton = UI("Close", t, typeof(Image));
            // The as cast gives null for DealerUI and EnquiryUI, so they skip the block below.
            TryDriveUI tryDrive = form as TryDriveUI;
            if (tryDrive != null)
            {
                tryDrive.carTypeDropdown = Choice("CarType", t, "请选择车型");
                tryDrive.nameInputfield = UI("Name", t, typeof(InputField)).GetComponent<InputField>();
                tryDrive.phoneInputField = UI("Phone", t, typeof(InputField)).GetComponent<InputField>();
            }
        }

        static Material Paint(string name, Color color)
        {
            // Each call makes a new Material on the Standard shader. So the body paint and the
            // roof paint made from the same name and colour are still separate objects.
            Material material = new Material(Shader.Find("Standard"));
            material.name = name;
            material.color = color;
            return material;
        }

        static Texture2D Blank()
        {
            // 4 by 4 matches the Rect(0, 0, 4, 4) that the spinner sprites are cut from, so each
            // sprite covers the whole texture.
            return new Texture2D(4, 4);
        }

        static AudioClip Sound(string name)
        {
            // 800 samples in one channel at 8000 Hz make a clip a tenth of a second long, and it
            // is not streamed.
            return AudioClip.Create(name, 800, 1, 8000, false);
        }

        /// <summary>
        /// The start scene: the loading objects, Canvas_SDK with the back button, the alert, the
        /// loading circle and UI, the hints, the phone camera backdrop and the main camera.
        /// </summary>
        static void BuildStart()
        {
            GameObject camera = Obj("Main Camera", null, typeof(Camera));
            camera.tag = "MainCamera";
            // CamFront is a child of the main camera, 5 ahead and 1 below it in local space, so it
            // follows the camera's moves.
            Obj("CamFront", camera.transform).transform.localPosition = new Vector3(0, -1, 5);

            GameObject canvas = UI("Canvas_SDK", null, typeof(Canvas));
            GameObject back = UI("ButtonBacktoapp", canvas.transform, typeof(Image), typeof(Button), typeof(BackToApp));
            // The back button's Button starts disabled. Its click, which calls
            // BackToApp.BackMethod, only reaches it after something enables the Button.
            back.GetComponent<Button>().enabled = false;
            back.GetComponent<Button>().onClick.AddListener(back.GetComponent<BackToApp>().BackMethod);

            GameObject circle = UI("LoadingCircle", canvas.transform, typeof(Image), typeof(AniamtionManager));
            // The alpha curve rises linearly from 0 at time 0 to 1 at time 1.
            circle.GetComponent<AniamtionManager>().alphaCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            Inactive(Label("Step", circle.transform).gameObject);
            Displacement spinner = UI("Spinner", circle.transform, typeof(Image), typeof(Displacement)).GetComponent<Displacement>();
            // The Displacement component gets four sprites, each covering a whole blank 4 by 4
            // texture with its pivot at the centre.
            spinner.sp = new Sprite[4];
            for (int i = 0; i < 4; i++)
            {
                spinner.sp[i] = Sprite.Create(Blank(), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            }

            GameObject alertWindow = UI("WindowAlert", canvas.transform, typeof(AlertUI));
            AlertUI alert = alertWindow.GetComponent<AlertUI>();
            alert.head = Label("Head", alertWindow.transform);
            alert.content = Label("Content", alertWindow.transform);
            alert.btnQuit = UI("BtnQuit", alertWindow.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            alert.btnRetry = UI("BtnRetry", alertWindow.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            alert.alertType = string.Empty;

            GameObject loadui = UI("LoadUI", canvas.transform);
            Label("Text", loadui.transform);
            Label("SubText", loadui.transform);
            UI("Button_cancelDownload", loadui.transform, typeof(Image), typeof(Button));

            GameObject hintObject = UI("Hint", canvas.transform, typeof(HintManager));
            HintManager hint = hintObject.GetComponent<HintManager>();
            hint.hint = UI("Panel", hintObject.transform, typeof(Image));
            hint.hintText = Label("Text", hint.hint.transform);
            hint.wait = UI("Wait", hintObject.transform, typeof(Image));

            GameObject about = Inactive(UI("About", canvas.transform));
            UISwitchToExplorer explorer = UI("Link", about.transform, typeof(Text), typeof(UISwitchToExplorer)).GetComponent<UISwitchToExplorer>();
            // About starts inactive. The Link's UISwitchToExplorer gets About itself as ima, and
            // AppQuit sits on a sibling inside About.
            explorer.ima = about;
            UI("Quit", about.transform, typeof(Image), typeof(AppQuit));

            // A single LoadManager object carries LoadSource, CarSelect, SceneSelect and
            // LoadState. SceneSelect.Awake sets SceneSelect.Instance to this one when the scene is
            // built. The test IDs are copied into CarSelect at build time.
            GameObject manager = Obj("LoadManager", null, typeof(LoadSource), typeof(CarSelect), typeof(SceneSelect), typeof(LoadState));
            manager.GetComponent<LoadState>().loadui = loadui;
            manager.GetComponent<CarSelect>().testCarID = TestCarID;
            manager.GetComponent<CarSelect>().testMediaID = TestMediaID;

            GameObject phoneCamera = Obj("PhoneCamera", null, typeof(STMyCam));
            // STMyCam starts disabled. Its img is the Backdrop renderer placed beside an
            // orthographic camera under the same parent.
            phoneCamera.GetComponent<STMyCam>().enabled = false;
            Obj("Camera", phoneCamera.transform, typeof(Camera)).GetComponent<Camera>().orthographic = true;
            phoneCamera.GetComponent<STMyCam>().img = Obj("Backdrop", phoneCamera.transform, typeof(MeshRenderer));

            // AudioSourceSingle is a separate AudioSource from the one on SoundManager, which is
            // wired as SoundManager's own audioSource.
            Obj("AudioSourceSingle", null, typeof(AudioSource));
            GameObject sound = Obj("SoundManager", null, typeof(AudioSource), typeof(SoundManager));
            SoundManager soundManager = sound.GetComponent<SoundManager>();
            soundManager.audioSource = sound.GetComponent<AudioSource>();
            // Each named sound is a tenth-of-a-second clip from Sound, made under its own field's
            // name.
            soundManager.transColor = Sound("transColor");
            soundManager.popupUI = Sound("popupUI");
            soundManager.opendoor = Sound("opendoor");
            soundManager.closedoor = Sound("closedoor");
            soundManager.headWheel = Sound("headWheel");
            soundManager.transitions = Sound("transitions");
        }

        /// <summary>
        /// SceneAR: Gyro Control, and MainCanvas with the menus, the windows and the forms.
        /// </summary>
        static void BuildSceneAR(GameObject billboardItem)
        {
            GameObject gyro = Obj("Gyro Control", null, typeof(MoveAndScoll));
            gyro.GetComponent<MoveAndScoll>().obj = gyro;
            Obj("AppStart", null, typeof(AppStart));

            GameObject canvasObject = UI("MainCanvas", null, typeof(Canvas));
            // MainCanvas stays active, but its Canvas component is off. This lets UImanager.Init
            // find it with GameObject.Find while nothing is drawn yet.
            canvasObject.GetComponent<Canvas>().enabled = false;
            Transform canvas = canvasObject.transform;

            // mainMenu, Modify and Test all lay out 150-wide cells 10 apart, matching the 150 by
            // 100 size of MenuButton.
            GameObject mainMenu = UI("mainMenu", canvas, typeof(MainMenu));
            Grid(mainMenu, 150, 10);
            GameObject modify = UI("Modify", canvas);
            Grid(modify, 150, 10);
            GameObject test = UI("Test", canvas);
            Grid(test, 150, 10);

            GameObject windowColor = UI("windowColor", canvas, typeof(LogOfButton));
            // The colour and wheel windows each get a ScrollView as first child with one entry,
            // and an inactive Arrow after it. Only the wheel entry carries RemouldItemButton.
            Entry("Swatch", ScrollGrid(windowColor.transform));
            Inactive(UI("Arrow", windowColor.transform, typeof(Image)));
            GameObject windowHub = UI("windowHub", canvas);
            Entry("Wheel", ScrollGrid(windowHub.transform)).AddComponent<RemouldItemButton>();
            Inactive(UI("Arrow", windowHub.transform, typeof(Image)));

            GameObject windowPrice = UI("windowPrice", canvas);
            // windowPrice has a single 640-wide cell for its Mask. Inside it, 200-wide price cells
            // 20 apart each hold a Price label and a Detail label.
            Grid(windowPrice, 640, 0);
            GameObject priceGrid = UI("Grid", UI("Mask", windowPrice.transform).transform);
            Grid(priceGrid, 200, 20);
            GameObject cell = UI("Cell", priceGrid.transform);
            Label("Price", cell.transform);
            Label("Detail", cell.transform);

            GameObject windowAddCar = UI("windowAddCar", canvas, typeof(ChangeCar));
            // windowAddCar carries ChangeCar. Its car list sits at Scroll/Viewport/Grid, with one
            // CarItem entry that also has a CarInfo label.
            Grid(windowAddCar, 540, 0);
            GameObject carGrid = UI("Grid", UI("Viewport", UI("Scroll", windowAddCar.transform).transform).transform);
            Grid(carGrid, 100, 10);
            GameObject carItem = Entry("CarItem", carGrid.transform);
            Label("CarInfo", carItem.transform);

            // BillUI starts inactive and holds the score and people labels and a masked scroll
            // content. UImanager.Init takes it as windowEvaluateUI.
            GameObject billUI = Inactive(UI("BillUI", canvas));
            Label("score", billUI.transform);
            Label("people", billUI.transform);
            UI("mask", UI("Content", UI("Viewport", UI("ScrollView", billUI.transform).transform).transform).transform, typeof(Image));
            // Billboard is a separate canvas child that UImanager.Init takes as windowEvaluate. It
            // gets the billboard item prefab registered in Register.
            UI("Billboard", canvas, typeof(Billboard)).GetComponent<Billboard>().itemObject = billboardItem;

            // windowShare starts inactive with a CanvasScaler and CaptureCanvas. Shot is its only
            // RawImage, and the FaceManager's share frame and face images sit beside it.
            GameObject windowShare = Inactive(UI("windowShare", canvas, typeof(CanvasScaler), typeof(CaptureCanvas)));
            UI("Shot", windowShare.transform, typeof(RawImage));
            GameObject face = Obj("FaceManager", null, typeof(FaceManager));
            face.GetComponent<FaceManager>().objShare = UI("ShareFrame", windowShare.transform, typeof(Image));
            face.GetComponent<FaceManager>().objFace = UI("Face", windowShare.transform, typeof(Image));

            // All three forms start inactive. The dealer form also gets an inactive Prompt panel
            // holding Call and Cancel.
            DealerUI dealer = Inactive(UI("windowAgency", canvas, typeof(DealerUI))).GetComponent<DealerUI>();
            Form(dealer);
            dealer.tishi = Inactive(UI("Prompt", dealer.transform));
            dealer.call = UI("Call", dealer.tishi.transform, typeof(Image));
            dealer.cancle = UI("Cancel", dealer.tishi.transform, typeof(Image));
            Form(Inactive(UI("windowBookDrive", canvas, typeof(TryDriveUI))).GetComponent<TryDriveUI>());
            Form(Inactive(UI("windowEnquiry", canvas, typeof(EnquiryUI))).GetComponent<EnquiryUI>());

            // backapp carries only an Image here. UImanager.Init attaches its click handler
            // through EventTriggerListener.
            UI("backapp", canvas, typeof(Image));
            GameObject arrow = UI("arrow", canvas, typeof(Image), typeof(Arrow));
            arrow.GetComponent<Arrow>().aniMg = UI("Img", arrow.transform, typeof(Image));
            UI("resetcar", canvas, typeof(Image), typeof(ARreset));
            Label("resetcarText", canvas);

            GameObject panel = UI("TestPanel", canvas, typeof(DriveCar));
            // A zero scale hides TestPanel while it stays active, so DriveCar on it keeps running.
            panel.transform.localScale = Vector3.zero;
            GameObject message = UI("MessagePanel", panel.transform);
            Label("Speed", message.transform);
            Label("Time", message.transform);
            Label("Dis", message.transform);
            GameObject instrument = UI("InstrumentPanel", panel.transform);
            UI("Pointer", instrument.transform, typeof(Image));
            Label("Speed", instrument.transform);
            DriveCar drive = panel.GetComponent<DriveCar>();
            // The pointer's sweep starts at 120 degrees and spans 240 more.
            drive.startAngle = 120;
            drive.totalTurnAngle = 240;
            drive.maxSpeed_displayedData = 100;
            drive.maxSpeedTime = 8;
            drive.breakPointMoveRatio = 50;
            drive.roadMoveRatio = 1;
            // After top speed, the speed curve falls to a stop over the brake curve's length: the
            // pointer reads it at maxSpeedTime + brake time.
            drive.speed = new AnimationCurve(new Keyframe(0, 0, 5, 5), new Keyframe(8, 27.8f, 0, -27.8f / 3), new Keyframe(11, 0, -27.8f / 3, 0));
            // Revs climb from 800 to 6000 over the same 8 as maxSpeedTime. After 8 the curve holds
            // at 6000.
            drive.tachometer = new AnimationCurve(new Keyframe(0, 800), new Keyframe(8, 6000));
            // Braking distance reaches 38.5 at time 3, the same length as the speed curve's fall
            // from 8 to 11. The flat tangent at that key lets the curve settle there.
            drive.brakeDis = new AnimationCurve(new Keyframe(0, 0, 20, 20), new Keyframe(3, 38.5f, 0, 0));

            // The FPS label starts inactive, and ShowFPS is given its Text to write to.
            GameObject fps = Inactive(Label("FPS", canvas).gameObject);
            UI("FPSCounter", canvas, typeof(ShowFPS)).GetComponent<ShowFPS>().fps = fps.GetComponent<Text>();
            GameObject inCarView = Obj("InCarView", null, typeof(CarTransBall));
            // CarTransBall on InCarView gets its own child camera as carobj and the canvas label
            // InCarViewInfo as te.
            inCarView.GetComponent<CarTransBall>().carobj = Obj("Camera", inCarView.transform, typeof(Camera));
            inCarView.GetComponent<CarTransBall>().te = Label("InCarViewInfo", canvas).gameObject;
            // The Out button is a direct child of the canvas, not of SeatSwitch, and btn_out
            // points at it.
            UI("SeatSwitch", canvas, typeof(SwitchSeatsInAndOut)).GetComponent<SwitchSeatsInAndOut>().btn_out = UI("Out", canvas, typeof(Image));

            // These eleven names, in this order, become the first-level buttons. UImanager.Button
            // finds each of them under mainMenu.
            string[] first = { ButtonName.BtnModify, ButtonName.BtnHotPoint, ButtonName.BtnEvaluate, ButtonName.BtnTest, ButtonName.BtnShare,
                ButtonName.BtnBookDrive, ButtonName.BtnAgency, ButtonName.BtnEnquiry, ButtonName.BtnPrice, ButtonName.BtnSelectCar, ButtonName.BtnRecover };
            foreach (string name in first)
            {
                MenuButton(name, mainMenu.transform, name);
            }
            Transform menu = mainMenu.transform;
            // Four first-level buttons each get a list to open: Modify and Test open their
            // second-level menus, and Price and SelectCar open their windows.
            Elastic(menu.Find(ButtonName.BtnModify).gameObject, modify.transform);
            Elastic(menu.Find(ButtonName.BtnTest).gameObject, test.transform);
            Elastic(menu.Find(ButtonName.BtnPrice).gameObject, windowPrice.transform);
            Elastic(menu.Find(ButtonName.BtnSelectCar).gameObject, windowAddCar.transform);
            menu.Find(ButtonName.BtnShare).gameObject.AddComponent<ShareDemo>();
            // UIFollowEffect on the Test button is told of the Modify button and its list, and of
            // the Test button itself and the test list.
            UIFollowEffect follow = menu.Find(ButtonName.BtnTest).gameObject.AddComponent<UIFollowEffect>();
            follow.targetBtn = menu.Find(ButtonName.BtnModify);
            follow.targetList = modify.transform;
            follow.listBtn = menu.Find(ButtonName.BtnTest);
            follow.list = test.transform;

            // The inactive btnSecondTemplate is the only child built in Modify, and Elastic gives
            // it no list.
            Elastic(Inactive(MenuButton("btnSecondTemplate", modify.transform, "")), null);
            // The four test buttons go under Test, which is where UImanager.Button looks after
            // mainMenu.
            foreach (string name in new[] { ButtonName.BtnAccSpeed, ButtonName.BtnDecSpeed, ButtonName.BtnEnduranceMileage, ButtonName.BtnWindTunnelTest })
            {
                MenuButton(name, test.transform, name);
            }
        }

        /// <summary>
        /// A car: the prefab root holds AllResources; base turns and moves it; CarModel holds the
        /// parts that CarNodeTable names, the review labels and the exterior hotspots.
        /// </summary>
        static void BuildCar(GameObject root, GameObject hotspotPanel, string[] paints, bool roof, int wheelSets)
        {
            // Paint i takes colors[i] by position, not by its name. A car with more than five
            // paints would index past this array.
            Color[] colors = { Color.red, Color.white, Color.black, Color.blue, Color.gray };
            AllResources resources = root.AddComponent<AllResources>();
            resources.imgCanvas = hotspotPanel;
            resources.carBody = Paint("CarBody", Color.white);
            resources.material = new Material[paints.Length];
            // Without a roof, cartops is an empty array rather than null, and cartop below is
            // null.
            resources.cartops = new Material[roof ? paints.Length : 0];
            for (int i = 0; i < paints.Length; i++)
            {
                resources.material[i] = Paint(paints[i], colors[i]);
                if (roof)
                {
                    resources.cartops[i] = Paint(paints[i], colors[i]);
                }
            }
            resources.cartop = roof ? Paint("CarTop", Color.white) : null;
            resources.frontMat = Paint("FrontLight", Color.white);
            resources.backMat = Paint("BackLight", Color.white);

            GameObject drivePos = Obj("DrivePos", root.transform);
            // DrivePos sits 2 ahead along the root's local z, and CalibrationCar on base targets
            // it.
            drivePos.transform.localPosition = new Vector3(0, 0, 2);
            GameObject carBase = Obj("base", root.transform, typeof(CarTrans), typeof(CalibrationCar));
            carBase.GetComponent<CalibrationCar>().targetPos = drivePos.transform;
            // CarModel sits at root/base/CarModel, the two-level depth that UImanager.SetOwnerCar
            // relies on to reach the root.
            Transform model = Obj("CarModel", carBase.transform).transform;

            GameObject body = Obj("Body", model, typeof(MeshRenderer), typeof(ArrowEnable));
            body.GetComponent<MeshRenderer>().sharedMaterial = resources.carBody;
            Transform doors = Obj("Doors", model).transform;
            // Each door, the skylight and the trunk gets a ModelPoint under Doors.
            foreach (string door in new[] { "DoorFL", "DoorFR", "DoorBL", "DoorBR", "Skylight", "Trunk" })
            {
                Obj(door, doors, typeof(ModelPoint));
            }
            Transform lights = Obj("Lights", model).transform;
            foreach (string light in new[] { "LightFL", "LightFR", "LightBL", "LightBR" })
            {
                Obj(light, lights, typeof(MeshRenderer));
            }
            Transform wheels = Obj("Wheels", model).transform;
            Obj("Wheel_Parent", wheels);
            // Wheels holds Wheel_Parent and one Wheels_i per set, numbered from 0. For example,
            // wheelSets 3 gives Wheels_0, Wheels_1 and Wheels_2.
            for (int i = 0; i < wheelSets; i++)
            {
                Obj("Wheels_" + i, wheels);
            }

            Transform road = Obj("Road", model, typeof(MeshRenderer)).transform;
            foreach (string point in new[] { "HubPoint", "BrakePoint" })
            {
                // HubPoint and BrakePoint each carry a LineRenderer with a child Line, itself a
                // LineRenderer, whose End sits 1 along local z.
                Transform line = Obj("Line", Obj(point, road, typeof(LineRenderer)).transform, typeof(LineRenderer)).transform;
                Obj("End", line).transform.localPosition = new Vector3(0, 0, 1);
            }
            Obj("MiddlePoint", road);
            Obj("Dis", road, typeof(TextMesh));
            Obj("WindTunnel", model, typeof(MeshRenderer));

            // The interior hotspots hang under InCarBall/InCarCanvas/HotPoint/Interior, and
            // InCarBall carries its own CarTrans.
            Transform inCar = UI("HotPoint", UI("InCarCanvas", Obj("InCarBall", model, typeof(CarTrans)).transform, typeof(Canvas)).transform).transform;
            Transform interior = UI("Interior", inCar).transform;
            Transform items = Obj("CARItem", model).transform;
            GameObject billboard = Obj("Billboard", items, typeof(BillboardEngine));
            // Billboard holds four Text labels named 1 to 4, spaced 1 apart along x from -1.5 to
            // 1.5 at a height of 1.5.
            for (int i = 1; i <= 4; i++)
            {
                Obj(i.ToString(), billboard.transform, typeof(Text)).transform.localPosition = new Vector3(i - 2.5f, 1.5f, 0);
            }
            // This CARItem/HotPoint canvas is the one UImanager.SetOwnerCar finds as
            // windowHotPoint.
            Transform appearance = UI("Appearance", UI("HotPoint", items, typeof(Canvas)).transform).transform;
            for (int i = 1; i <= 3; i++)
            {
                // Each i adds an inactive i_point to both sets. Exterior points run from x -1 to 1
                // at z -2, and interior points from -1 to 1 at z 1. For example, i = 1 puts
                // 1_point at (-1, 1, -2) outside.
                Inactive(UI(i + "_point", appearance, typeof(Image))).transform.localPosition = new Vector3(i - 2, 1, -2);
                Inactive(UI(i + "_point", interior, typeof(Image))).transform.localPosition = new Vector3(i - 2, 0.5f, 1);
            }
        }

        static void BuildHotspotPanel(GameObject root)
        {
            // Adding a RectTransform replaces the root's plain Transform, so the Canvas and the UI
            // children below lay out as UI.
            root.AddComponent<RectTransform>();
            root.AddComponent<Canvas>();
            HotPimgCanvas panel = root.AddComponent<HotPimgCanvas>();
            Transform t = root.transform;
            panel.loding = Inactive(UI("Loading", t, typeof(Image)));
            panel.btnCloseImage = UI("CloseImage", t, typeof(Image));
            panel.btnCloseMovie = UI("CloseMovie", t, typeof(Image));
            panel.btnStartMovie = Inactive(UI("StartMovie", t, typeof(Image)));
            panel.btnClose = UI("Close", t, typeof(Image));
            panel.imgWindow = Inactive(UI("Picture", t, typeof(Image))).GetComponent<Image>();
            panel.rawImageWindow = UI("Movie", t, typeof(RawImage), typeof(VideoPlayer)).GetComponent<RawImage>();
            // The Movie object stays active with its VideoPlayer, but its RawImage is disabled, so
            // nothing shows until it is turned on.
            panel.rawImageWindow.enabled = false;
            panel.carTitle = Label("CarTitle", t);
            panel.textWindow = Inactive(UI("TextWindow", t));
            panel.title = Label("Title", panel.textWindow.transform);
            panel.content = Label("Content", panel.textWindow.transform);
        }

        static void BuildBillboardItem(GameObject root)
        {
            root.AddComponent<RectTransform>();
            // BillboardItem's label is the Text on the root's Text child.
            root.AddComponent<BillboardItem>().label = Label("Text", root.transform);
        }
    }
}
