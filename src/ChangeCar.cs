/*
 * Car picker UI. InitCarList builds one button per car from a template, sizes the list to show at
 * most five, and places it beside the select-car button. After a short delay it disables the
 * layout and calls Init to hook up clicks. A click marks that button, stores its name as the
 * global car id and restores the UI. It then runs WaitUIclose, which waits for the menu, removes
 * the current car, clears listeners and unused assets, and triggers the source check again.
 * ModifyNameActiveForSecond slides the selected car's info label up, holds it three seconds, then
 * slides it down.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

//车辆切换,在切换完成了之后自动关闭该界面
public class ChangeCar : MonoBehaviour {

    public Transform parent;
    Transform currentSelect;
    //对应选车按钮
    Transform btnSelectCar;

	// Use this for initialization
	public void Init () {
		// Button container is the first child three levels down; each button in it is named by its
		// car id.
		parent = transform.GetChild(0).GetChild(0).GetChild(0);
		for(int i = 0; i < parent.childCount ; i++){
			EventTriggerListenerForClick.Get(parent.GetChild(i).gameObject).onClick = ClickMethod;
		}
        currentSelect = parent.Find(GlobalControl.CAR_ID);
	}

    public void ClickMethod(GameObject go)
    {
        StopCoroutine("ModifyNameActiveForSecond");
        currentSelect = go.transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).Find("Select").gameObject.SetActive(false);
        }

        go.transform.Find("Select").gameObject.SetActive(true);
        GlobalControl.CAR_ID = go.name;
		//退出
		UImanager.Instance().RecoverUI();
        //销毁当前车
		StartCoroutine(WaitUIclose());
    }

    public IEnumerator WaitUIclose()
    {
        // Waits for MainMenu.canClick twice, half a second apart, so the car is removed only once
        // the menu is clickable again.
        while (!MainMenu.canClick)
        {
            yield return null;
        }
        //等待动画完成
        yield return new WaitForSeconds(.5f);
        while (!MainMenu.canClick)
        {
            yield return null;
        }
        //将当前车设置为不显示
        MyCarManager.Instance().CurrentCar.DestoryCar();
        //等待回卓动画结束
        yield return new WaitForSeconds(.5f);
        //清空所有的侦听者
        EventManager.Instance().ClearEventMgr();
        //清空AB包
        Resources.UnloadUnusedAssets();
		
		// All listeners were cleared above, so the CheckSource handler must be registered again
		// before it is triggered with "First".
		EventManager.Instance().AddListener<CheckSourceEvent>("CheckSource", LoadSource.Instance.CheckSourceCallBack);
        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("First"));

        UImanager.Instance().Init();
    }
    //当前名称展示
    public IEnumerator ModifyNameActiveForSecond()
    {
        
        // Label rises 5 per frame from -10; eleven steps reach 45, which is then set to 41. After
        // three seconds it drops back the same way and is reset to -10.
        float height = -10;
        float delta = 5;
        currentSelect.Find("Select/Info").gameObject.SetActive(true);
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);
        while(!MainMenu.canClick){
            yield return 0;
        }
        while (height < 41)
        {
            currentSelect.Find("Select/Info").localPosition += new Vector3(0, delta, 0);
            height += delta;
            yield return 0;
        }

        height = 41;
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);
        yield return new WaitForSeconds(3f);
        // Stops if the selected button was destroyed during the hold.
        if (currentSelect == null) yield break;
        while (height > -10)
        {
            currentSelect.Find("Select/Info").localPosition -= new Vector3(0, delta, 0);
            height -= delta;
            yield return 0;
        }
        height = -10;
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);
        currentSelect.Find("Select/Info").gameObject.SetActive(false);
    }

    public void ShowDefaultItemName()
    {
        StopCoroutine("ModifyNameActiveForSecond");
        StartCoroutine("ModifyNameActiveForSecond");
    }


    /// <summary>
    /// //初始化车辆展示
    /// </summary>
	public void InitCarList()
	{
        int carCount = 0;
        // The grid is enabled only while building, so it arranges the new buttons; LayoutClose
        // turns it off again.
        GetComponent<UnityEngine.UI.GridLayoutGroup>().enabled = true;
		Transform template, carButton;
		template = transform.GetChild(0).GetChild(0).GetChild(0);
		// Starting at 1 keeps the template (child 0) and removes buttons from a previous build.
		for (int i = 1;i < template.childCount;i++){
			Destroy(template.GetChild(i).gameObject);
		}
		//先填充数据
		template = template.GetChild(0);
        foreach (var pair in MyCarManager.Instance().CarDic)
        {
            carButton = GameObject.Instantiate(template);
            carButton.SetParent(transform.GetChild(0).GetChild(0).GetChild(0));
            carButton.name = pair.Value.CarId;
            
            carButton.Find("Select").gameObject.SetActive(carButton.name == GlobalControl.CAR_ID);
            //名称
            if(carButton.Find("CarInfo") != null){
                carButton.Find("CarInfo").GetComponent<Text>().text = pair.Value.CarKind;
            }
            //信息
			carButton.Find("Select/Info/Text").GetComponent<Text>().text = pair.Value.CarKind;
			carButton.localScale = Vector3.one;
            carCount++;
		}
		//调整
		float width;
        float parentWidth;
        float contentWidth;
        float scroll = 0;
		//大小
        width = template.parent.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize.x;
        width += template.parent.GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing.x;
        parentWidth = width * (carCount > 5? 5 : carCount) - template.parent.GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing.x + scroll;
        template.parent.parent.localPosition = new Vector3(0, 0, 0);
        template.parent.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWidth);
        //子物体的整尺寸
        contentWidth = width * carCount -  template.parent.GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing.x;
        template.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, contentWidth);
        // Offsets the content by half the size difference, 110 in that example.
        template.parent.localPosition = new Vector3(contentWidth / 2f - parentWidth / 2f, 0, 0);
        GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize = new Vector2(parentWidth, GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize.y);
		//调整整体的位置
		btnSelectCar = UImanager.Instance().BtnsDic[ButtonName.BtnSelectCar].btnGO.transform;
		transform.position = btnSelectCar.position;

        float carScrollX = GetComponent<RectTransform>().sizeDelta.x / 2f;
        carScrollX += btnSelectCar.GetComponent<RectTransform>().sizeDelta.x / 2f;
        // Shifts the list left of the select-car button by half of both widths, less 75.
        transform.localPosition -= new Vector3(carScrollX - 75, 0, 0);
        Destroy(template.gameObject);
        Tool.Instance().StartCustomCoroutine(LayoutClose());


	}

    IEnumerator LayoutClose()
    {
        // The 0.1 s wait lets the grid lay out the new buttons before it is disabled and Init
        // wires their clicks.
        yield return new WaitForSeconds(0.1f);
        GetComponent<UnityEngine.UI.GridLayoutGroup>().enabled = false;
        btnSelectCar.GetComponent<UIElasticityEffet>().ResetState();  
        btnSelectCar.GetComponent<UIElasticityEffet>().Close();  
        Init();
    }
	
}
