/*
 * Book-test-drive form that adds name, phone and car-type fields to the province, city and dealer
 * form. A city pick also requests car types and dealers. Choosing a car type sets
 * GlobalControl.CAR_ID, and dealer replies are ignored while a car type is chosen. Confirm checks
 * all six fields in order, copies name and phone into GlobalControl and posts the booking. The
 * reply decides between a failure hint and a success hint followed by closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TryDriveUI : FormUI
{

    public Dropdown carTypeDropdown;
    public InputField phoneInputField;
    public InputField nameInputfield;

    bool choiceAngency=false;
    /// <summary>
    /// Car types from the last reply; option n of carTypeDropdown is cars[n-1].
    /// </summary>
    CarInfo[] cars;
    protected override void OnEnable()
    {
        base.OnEnable();
    }
    public override void Init()
    {
        base.Init();

        dealerDropdown.onValueChanged.RemoveListener(AgencyCallBack);
        dealerDropdown.onValueChanged.AddListener(AgencyCallBack);

        carTypeDropdown.onValueChanged.RemoveListener(CartypeCallBack);
        carTypeDropdown.onValueChanged.AddListener(CartypeCallBack);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }



    protected override void ConfirmOnClick(GameObject go)
    {
        if (CheckInput())
        {

            GlobalControl.tele = phoneInputField.text;
            GlobalControl.userName = nameInputfield.text;

            BackstageInteraction.Instance().WLManager.PostLogBookTestDrive(SubmitCallback);
        }

    }

    protected override void ProvinceCallBack(int value)
    {
        
        base.ProvinceCallBack(value);
    }

    protected override void CityCallBack(int value)
    {

        base.CityCallBack(value);

        // The base call has already requested dealers when a city is picked. While the caption
        // still shows the placeholder, no car types are requested; otherwise car types are fetched
        // with an empty id and dealers are requested again.
        if (cityDropdown.captionText.text.Contains("请选择"))
            return;

        BackstageInteraction.Instance().WLManager.GetLogCarType(FillCarType, string.Empty);
        BackstageInteraction.Instance().WLManager.GetLog4SInfo(Fill4S, GlobalControl.CAR_ID);

    }

    protected override void CloseOnClick(GameObject go)
    {
        base.CloseOnClick(go);


        // While either input field has focus, the panel stays open and the nav button keeps its
        // look.
        if (CheckFocus())
        {
            return;
        }

        if (MainMenu.canClick)
        {
            Transform btnTrans = UImanager.Instance().BtnsDic[ButtonName.BtnBookDrive].btnGO.transform;
            // The nav button is reset to its unselected look: Select hidden, text and icon at half
            // alpha.
            btnTrans.Find("Select").gameObject.SetActive(false);
            btnTrans.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
            btnTrans.Find("Icon").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            gameObject.SetActive(false);
            UImanager.Instance().backapp.SetActive(true);
        }
    }

    private void AgencyCallBack(int value)
    {

    }

    private void CartypeCallBack(int value)
    {

        // Placeholder 0 and indexes past the list are ignored. Value 2 sets CAR_ID to cars[1].id,
        // which later dealer requests send.
        if (value <= 0 || value > cars.Length) return;

        GlobalControl.CAR_ID = cars[Mathf.Clamp(value - 1, 0, cars.Length - 1)].id;

    }

    public void FillCarType(JsonToObj jsonTo)
    {
        carTypeDropdown.ClearOptions();

        cars = jsonTo.JsonToCarInfo();

        // A null or empty reply leaves one option with the "Coming" text. Otherwise the
        // placeholder goes first, followed by the car names.
        if (cars == null || cars.Length == 0)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["Coming"].Content, null));
            ClearCar(carTypeDropdown, GlobalControl.DocumentDic["Coming"].Content);
            return;
        }
        carTypeDropdown.options.Add(new Dropdown.OptionData("请选择车型"));


        for (int i = 0; i < cars.Length; i++)
        {
            carTypeDropdown.options.Add(new Dropdown.OptionData(cars[i].name));
        }

        carTypeDropdown.value = 0;
        carTypeDropdown.RefreshShownValue();
    }

    public void SubmitCallback(JsonToObj jsonToObj)
    {

        if (jsonToObj.IsJsonNull)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["BookFailure"].Content, null));
            return;
        }


        Form form = jsonToObj.JsonToForm();
        if (string.IsNullOrEmpty(form.ok) || form.ok == "0")
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["BookFailure"].Content, null));
            return;
        }
        HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["BookSuccess"].Content, null));
        CloseOnClick(null);
    }

    public void FillCar(JsonToObj jto)
    {
    }

    protected override void Fill4S(JsonToObj jto)
    {


        // With a car type chosen the dealer reply is dropped, so the dealer list and its pick
        // survive.
        if (carTypeDropdown.value > 0) return;

        base.Fill4S(jto);


    }

    protected override bool CheckInput()
    {
        if (string.IsNullOrEmpty(nameInputfield.text))
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputName"].Content, null));
            return false;
        }
        // The phone must be exactly 11 characters starting with '1', so a 10-character entry or
        // one starting with '2' is rejected. Other characters are not checked.
        if (phoneInputField.text.Length != 11 || phoneInputField.text[0] != '1')
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputTele"].Content, null));
            return false;
        }
        if (provinceDropdown.captionText.text.Contains("选择省") || provinceDropdown.value <= 0)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputProvince"].Content, null));
            return false;
        }
        if (cityDropdown.captionText.text.Contains("选择市") || cityDropdown.value <= 0)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputCity"].Content, null));
            return false;
        }
        if (dealerDropdown.captionText.text.Contains("选择经销商") || dealerDropdown.value <= 0)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputAgency"].Content, delegate() {
                Debug.Log("请选择经销商！");
            }));
            return false;
        }

        // The car type comes last, after the same province, city and dealer checks as the base
        // form.
        if (carTypeDropdown.captionText.text.Contains("选择款型") || carTypeDropdown.value <= 0)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputCarType"].Content, null));
            return false;
        }
        return true;
    }


    /// <summary>
    /// Declared anew rather than overriding, so this gated version runs only when called through a
    /// TryDriveUI reference. Access needs testDrive to be exactly "1".
    /// </summary>
    public void OpenPage()
    {

        bool permission = GlobalControl.permission.testDrive=="1";
        if (!permission)
        {
            GameObject btn = UImanager.Instance().BtnsDic[ButtonName.BtnBookDrive].btnGO;
            GameObject select = btn.transform.GetChild(0).gameObject;
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["Coming"].Content,delegate () {
                select.SetActive(false);
            }));
            return;
        }

        gameObject.SetActive(true);
    }


    private void ClearCar(Dropdown drop, string str)
    {
        drop.ClearOptions();
        drop.options.Add(new Dropdown.OptionData(str));
        drop.value = 0;
        drop.RefreshShownValue();

    }

    protected bool CheckFocus()
    {

        // Reports whether the name or phone field is being edited.
        return nameInputfield.isFocused || phoneInputField.isFocused;
    }

}
