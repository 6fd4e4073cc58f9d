/*
 * Base panel for the province, city and dealer forms. Enabling it turns off the ArrowEnable object
 * and car control and starts a location lookup whose reply preselects the province and later the
 * city; disabling restores both. Init loads provinces from the "province" text and wires the
 * dropdowns. A province pick refills cities from the "city" text, and a city pick stores both
 * names globally and requests the dealer list for GlobalControl.CAR_ID. Fill4S puts that list into
 * the dealer dropdown and the child DropdownAgency. Subclasses override confirm, close, the
 * callbacks and CheckInput.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



public class FormUI : MonoBehaviour
{

    public Dropdown provinceDropdown;
    public Dropdown cityDropdown;
    public Dropdown dealerDropdown;


    public GameObject confirmButton;
    public GameObject closeButton;

    private Location locSelf;

    private ArrowEnable arrowEnable;

    protected virtual void OnEnable()
    {
        // The ArrowEnable is searched for only on the first enable and reused afterwards.
        arrowEnable = arrowEnable ?? FindObjectOfType<ArrowEnable>();
        arrowEnable.Off();
        CarTrans.canControlCar = false;

        StartGPS();

    }

    /// <summary>
    /// Runs for every car: the provinces and listeners of the car before are dropped first, so
    /// each list holds them once and each callback fires once.
    /// </summary>
    public virtual void Init()
    {
        // Option 0, the placeholder, is kept and everything after it is removed. The dropdown must
        // hold at least one option, or a count of -1 makes RemoveRange throw.
        provinceDropdown.options.RemoveRange(1, provinceDropdown.options.Count - 1);
        FillProvinceWithTxt(LoadSource.Instance.DicTxt["province"]);

        provinceDropdown.onValueChanged.RemoveListener(ProvinceCallBack);
        provinceDropdown.onValueChanged.AddListener(ProvinceCallBack);
        cityDropdown.onValueChanged.RemoveListener(CityCallBack);
        cityDropdown.onValueChanged.AddListener(CityCallBack);

        EventTriggerListener.Get(confirmButton).onClick = ConfirmOnClick;
        EventTriggerListener.Get(closeButton).onClick = CloseOnClick;

    }


    protected virtual void OnDisable()
    {
        CarTrans.canControlCar = true;
        arrowEnable.Open();
    }


    protected virtual void ConfirmOnClick(GameObject go)
    {
 

    }

    protected virtual void CloseOnClick(GameObject go)
    {
        ClosePage();

    }



    protected virtual void ProvinceCallBack(int value)
    {
        FillCityWithTxt(LoadSource.Instance.DicTxt["city"]);

    }

    protected virtual void CityCallBack(int value)
    {

        // Option 0 is the placeholder city, so nothing is stored or requested for it.
        if (value == 0)
        {
            return;
        }

        GlobalControl.province = provinceDropdown.options[provinceDropdown.value].text;
        GlobalControl.city = cityDropdown.options[value].text;

		BackstageInteraction.Instance().WLManager.GetLog4SInfo(Fill4S, GlobalControl.CAR_ID);
    }



    protected void FillProvince()
    {
        XmlDocument xml = new XmlDocument();
        // Each child element of root in CityCHS.XML gives one province through its name attribute.
        xml.Load(Application.streamingAssetsPath + "/CityCHS.XML");



        XmlNode root = xml.SelectSingleNode("root");
        XmlNodeList xList = root.ChildNodes;

        for (int i = 0; i < xList.Count; i++)
        {
            XmlElement xe = (XmlElement)xList[i];
            Dropdown.OptionData op = new Dropdown.OptionData(xe.GetAttribute("name"));
            provinceDropdown.options.Add(op);
        }

    }

    protected void FillCityList(string province)
    {
        XmlDocument xml = new XmlDocument();
        xml.Load(Application.streamingAssetsPath + "/CityCHS.XML");


        XmlNode root = xml.SelectSingleNode("root");
        XmlNodeList xList = root.ChildNodes;

        for (int i = 0; i < xList.Count; i++)
        {
            XmlElement xe = (XmlElement)xList[i];
            string pro = xe.GetAttribute("name");
            Debug.Log(pro);
            // On a name match the city options are replaced by the element's text split on '/', so
            // "A/B/C" gives three options.
            if (pro == province)
            {
                cityDropdown.ClearOptions();
                string[] cityArr = xList[i].InnerText.Split('/');

                cityDropdown.AddOptions(cityArr.ToList());
            }
        }
    }




    protected void FillProvinceWithTxt(string buffer)
    {
        // Each line contributes the text before its first tab, and the options go after the kept
        // placeholder.
        string[] allLines = buffer.Split('\n');

        for (int i = 0; i < allLines.Length; i++)
        {
            Dropdown.OptionData op = new Dropdown.OptionData(allLines[i].Split('\t')[0]);
            provinceDropdown.options.Add(op);
        }

    }


    protected void FillCityWithTxt(string buffer)
    {

        cityDropdown.ClearOptions();

        cityDropdown.options.Add(new Dropdown.OptionData("请选择市（区）"));

        string[] allLines = buffer.Split('\n');

        List<string> cityList = new List<string>();

        for (int i = 0; i < allLines.Length; i++)
        {

            // Lines hold a name, a tab, then cities joined by '/', ending in '\r'. A line matches
            // when its name contains the shown province caption; a later match replaces an earlier
            // one, and the list stays empty when none match.
            if (allLines[i].Split('\t')[0].Contains(provinceDropdown.captionText.text))
            {
                string cities = allLines[i].Split('\t')[1].Split('\r')[0];
                cityList = cities.Split('/').ToList();
            }
        }
        
        cityDropdown.AddOptions(cityList);

        cityDropdown.value = 0;

        // Uses the city from the location reply, or the placeholder text when no reply has arrived
        // yet.
        string locCity = (locSelf != null ? locSelf.city : "请选择市（区）");

        cityDropdown.SetDropdownValue(locCity);
    }



    protected void StartGPS()
    {
        if (!Input.location.isEnabledByUser)
        {
            HintManager.Instance.Show(new HintMode("请打开GPS",delegate () {

                Debug.Log("GPS没有打开！");
            }));
            return;
        }
        StartCoroutine(GPS());
    }


    private IEnumerator GPS()
    {

        // Waits one frame before starting the location service.
        yield return 0;

        Input.location.Start();

        // Polls once a second, for at most 10 seconds, while the service is initializing.
        int wait = 10;
        while (Input.location.status == LocationServiceStatus.Initializing && wait > 0)
        {

            Debug.Log(Input.location.status);
            yield return new WaitForSeconds(1f);
            wait--;
        }

        // A service still initializing after the waits is treated as a timeout.
        if (Input.location.status == LocationServiceStatus.Initializing)
        {
            HintManager.Instance.Show(new HintMode("定位超时", delegate ()
            {
                Debug.Log("定位超时");
            }));

            yield break;
        }

        if (Input.location.status == LocationServiceStatus.Failed)
        {
            HintManager.Instance.Show(new HintMode("定位失败", delegate ()
            {
                Debug.Log("定位失败");
            }));
            yield break;
        }

        // The coordinates go out as "longitude,latitude": 116.4 and 39.9 become "116.4,39.9".
        BackstageInteraction.Instance().WLManager.GetLogCityProvince(Input.location.lastData.longitude + "," + Input.location.lastData.latitude, FillLocCallback);

    }

    private void FillLocCallback(JsonToObj jto)
    {
        // The located city is kept for FillCityWithTxt to preselect when cities are refilled.
        locSelf = jto.JsonToLocation();
        Debug.Log(locSelf.city_id);
        GlobalControl.city_id = locSelf.city_id;
        Debug.Log(GlobalControl.city_id);
        provinceDropdown.SetDropdownValue(locSelf.province);
    }


    protected virtual bool CheckInput()
    {
        // Checks run in the order province, city, dealer. Each needs both a caption without the
        // placeholder wording and an index above 0; the first failure shows its hint and returns
        // false.
        if ( provinceDropdown.captionText.text.Contains("选择省") || provinceDropdown.value <= 0)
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
        return true;
    }

    protected virtual void Fill4S(JsonToObj jto)
    {

        SSSSInfo[] dealers = jto.JsonTo4S();

        // The list is rebuilt from scratch with the placeholder at 0, so option n is dealers[n-1],
        // the same order that is stored in DropdownAgency.allAgency.
        dealerDropdown.ClearOptions();
        dealerDropdown.options.Add(new Dropdown.OptionData("请选择经销商"));
  

        // A null or empty reply leaves one option showing the "Coming" text.
        if (dealers == null || dealers.Length == 0)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["Coming"].Content, null));
            ClearAngency(dealerDropdown, GlobalControl.DocumentDic["Coming"].Content);
            return;
        }

        for (int i = 0; i < dealers.Length; i++)
        {
            dealerDropdown.options.Add(new Dropdown.OptionData(dealers[i].company));
        }

        GetComponentInChildren<DropdownAgency>().allAgency = dealers;
        dealerDropdown.value = 0;
        dealerDropdown.RefreshShownValue();
    }



    public void OpenPage()
    {
    }

    public void ClosePage()
    {
        // Closing here only shows the back button; hiding the panel is left to subclasses.
        BackToApp.Instance.BackBtnHideShow(true);
    }


    private void ClearAngency(Dropdown drop,string str)
    {
        drop.ClearOptions();
        drop.options.Add(new Dropdown.OptionData(str));
        drop.value = 0;
        drop.RefreshShownValue();

    }

}
