/*
 * Routes taps on first-level menu buttons (this object's children) and on second-level buttons
 * (names containing "Second") to the UImanager.BtnsDic handler with the same name. Before a
 * click's own action runs, it closes any open window, then any open elastic submenu. If a close
 * animation is needed, the click stops there. The EndElasticityEvent raised when that animation
 * ends resumes the work from uiManager.CurrentButton. The static canClick gates all clicks and is
 * reset by Init, and SetIconSelect marks the selected icon and dims the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	private UImanager uiManager;

	[HideInInspector]
	public GameObject waitForSetActive;
    public delegate void TheMethod();

    private void EndElasticityEventCallBack(EventBase e)
    {
        EndElasticityEvent endEla = e as EndElasticityEvent;

        // A second-level menu finished closing. If the pending click is another second-level
        // button, it opens after 0.3 s. Otherwise the first-level menu is closed too, and that
        // close raises this event again and takes the branch below.
        if (endEla.name.Contains("Second") && !endEla.isOpen && uiManager.CurrentSecondButton!=null)
        {
            uiManager.CurrentSecondButton = null;
            if (uiManager.CurrentButton.name.Contains("Second"))
            {
                StartCoroutine(waitForClickButton(uiManager.CurrentButton));
            }
            else
            {
                IconActive(waitForSetActive);
                StartCoroutine(waitForDoMethod(uiManager.CurrentFirstButton.GetComponent<UIElasticityEffet>().Close));//等待主菜单时间性关闭后才执行
            }
        }
        else if (!endEla.name.Contains("Second") && !endEla.isOpen && uiManager.CurrentFirstButton!=null)
        {
            uiManager.CurrentFirstButton = null;
            ClickButton(uiManager.CurrentButton);
            IconActive(uiManager.CurrentButton);
        }
        
    }

    IEnumerator waitForClickButton(GameObject btn)
    {
        yield return new WaitForSeconds(0.3f);
        ClickButton(btn);
        IconActive(btn);
    }

    IEnumerator waitForDoMethod(TheMethod method)
    {
        yield return new WaitForSeconds(0.3f);
        method();
    }

    public void Init()
	{
        waitForSetActive = null;
        canClick = false;
		uiManager = UImanager.Instance();
        for (int i = 0; i < transform.childCount; i++) {
			EventTriggerListener.Get(transform.GetChild(i).gameObject).onClick = ClickMethod;
            SetIconSelect(transform.GetChild(i),false);
		}

        for (int i = 0; i < uiManager.testMenu.transform.childCount; i++)
        {
            EventTriggerListener.Get(uiManager.testMenu.transform.GetChild(i).gameObject).onClick = ClickMethod;
            SetIconSelect(uiManager.testMenu.transform.GetChild(i),false);
        }
        // The test menu starts collapsed.
        uiManager.BtnsDic[ButtonName.BtnTest].btnGO.GetComponent<UIElasticityEffet>().Close();


        EventManager.Instance().AddListener<EndElasticityEvent>("EndElasticityEvent", EndElasticityEventCallBack);
	}

    public void ClickMethod(GameObject go){
        if (!canClick)
            return;
        // Recorded before any closing so the close-end callback knows which button to act on.
        uiManager.LastButton = uiManager.CurrentButton;
		uiManager.CurrentButton = go;
        bool isStop = InterfaceClose(go);
        if (isStop)
        {
            return;
        }
        isStop = MenuClose(go);
        if (isStop) {
            return;
        }
        ClickButton(go);
        IconActive(go);
    }
    private bool InterfaceClose(GameObject go) {
        // With no window open, nothing needs closing.
        if (uiManager.CurrentWindowLinkName.Equals(string.Empty))
            return false;
        if (!go.name.Contains("Second"))
        {
            // Clicking the button of the window already open skips the close.
            if (uiManager.LastButton == uiManager.CurrentButton)
                return false;
            uiManager.BtnsDic[uiManager.CurrentWindowLinkName].InterfaceClose(go);
        }
        else
        {
            // A second-level click stops only when the window's handler returns 1.
            if (uiManager.BtnsDic[uiManager.CurrentWindowLinkName].InterfaceClose(go) == 1)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 菜单收起
    /// </summary>
    /// <param name="go"></param>
    public bool MenuClose(GameObject go) {
        if (!go.name.Contains("Second"))
        {
            // An open second-level menu is closed first, and the first-level menu follows through
            // the close-end callback. Returning true defers the click until then.
            if (uiManager.CurrentFirstButton != null)
            {
                if (uiManager.CurrentSecondButton != null)
                {//等一级菜单先收起子菜单
                    uiManager.CurrentSecondButton.GetComponent<UIElasticityEffet>().Close();
                    waitForSetActive = uiManager.CurrentSecondButton;
                }
                else
                {
                    uiManager.CurrentFirstButton.GetComponent<UIElasticityEffet>().Close();
                }
                return true;
            }
        }
        else if(uiManager.CurrentSecondButton != null)//等一级菜单先收起子菜单
        {
            uiManager.CurrentSecondButton.GetComponent<UIElasticityEffet>().Close();
            waitForSetActive = uiManager.CurrentSecondButton;
            return true;
        }
        return false;
    }

    void ClickButton(GameObject go)
    {
        uiManager.BtnsDic[go.name].ClickButton(go);
    }

    public void IconActive(GameObject go) {
        // Resolves the deselection deferred by MenuClose. Re-clicking the very submenu button that
        // was closing only deselects it.
        if (waitForSetActive != null)
        {
            SetIconSelect(waitForSetActive.transform, false);
            if (go == waitForSetActive)
            {
                waitForSetActive = null;
                return;
            }
            else
            {
                waitForSetActive = null;
            }
        }
        if (go == null)
            return;

        // An already selected button toggles off.
        if (go.transform.Find("Select").gameObject.activeInHierarchy)
        {
            SetIconSelect(go.transform, false);
            return;
        }

        if (!go.name.Contains("Second"))
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                SetIconSelect(transform.GetChild(i), false);
            }
            SetIconSelect(go.transform, true);
        }

        if (go.name.Contains("Second"))
        {
            // Selecting a second-level button clears every button in both submenus first.
            for (int i = 0; i < uiManager.modifyMenu.transform.childCount; i++)
            {
                SetIconSelect(uiManager.modifyMenu.transform.GetChild(i), false);
            }
            for (int i = 0; i < uiManager.testMenu.transform.childCount; i++)
            {
                SetIconSelect(uiManager.testMenu.transform.GetChild(i), false);
            }
            SetIconSelect(go.transform, true);
        }
    }

    public GameObject GetModifyBtnByName(string name) {
        // "Color" is checked before "Hub"; any other name gives null.
        if (name.Contains("Color")) {
            return uiManager.BtnsDic[ButtonName.BtnColor].btnGO;
        }
        else if(name.Contains("Hub"))
        {
            return uiManager.BtnsDic[ButtonName.BtnHub].btnGO;
        }
        return null;
    }
    public void SetModifyBtnObj(GameObject obj)
    {
        if (obj.name.Contains("Color"))
            uiManager.BtnsDic[ButtonName.BtnColor].btnGO = obj;
        else if (obj.name.Contains("Hub"))
            uiManager.BtnsDic[ButtonName.BtnHub].btnGO = obj;
    }
    /// <summary>
    /// 外部调用复原菜单
    /// </summary>
    public void RecoverMenu() {
        // Does nothing unless the current car has a ModelComponent.
        if (MyCarManager.Instance().CurrentCar.GetComponent<ModelComponent>() == null)
        {
            return;
        }

        uiManager.LastButton = uiManager.CurrentButton;
        uiManager.CurrentButton = uiManager.BtnsDic[ButtonName.BtnRecover].btnGO;
        // Cleared first so IconActive selects the recover button instead of toggling it off. The
        // recover handler itself is never invoked here.
        uiManager.BtnsDic[ButtonName.BtnRecover].btnGO.transform.Find("Select").gameObject.SetActive(false);
        bool isStop = InterfaceClose(uiManager.BtnsDic[ButtonName.BtnRecover].btnGO);
        if (isStop)
        {
            return;
        }
        isStop = MenuClose(uiManager.BtnsDic[ButtonName.BtnRecover].btnGO);
        if (isStop)
        {
            return;
        }
        IconActive(uiManager.BtnsDic[ButtonName.BtnRecover].btnGO);
    }

    public static bool canClick = false;

    public void SetIconSelect(Transform parent,bool isSelect) {
        // Needs Select, Text and Icon children; unselected text and icon are drawn at half alpha.
        parent.Find("Select").gameObject.SetActive(isSelect);
        float colorA = isSelect ? 1f : 0.5f;
        parent.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1,colorA);
        parent.Find("Icon").GetComponent<Image>().color = new Color(1, 1, 1, colorA);
    }

    private void OnDestroy()
    {
        EventManager.Instance().RemoveListener<EndElasticityEvent>("EndElasticityEvent", EndElasticityEventCallBack);
    }
}
