/*
 * Base for the menu button handlers: it stores the UI manager, the button's name, GameObject and
 * window. Subclasses override the two close hooks and the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnBase
{
    public UImanager uiManager;
    public MainMenu mainMenu;

    public string btnName;
    public GameObject btnGO;
    public GameObject window;

    public BtnBase(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
    {
        this.uiManager = uiManager;
        this.btnName = btnName;
        this.btnGO = btnGO;
        this.window = window;

        // uiManager.mainMenu must carry a MainMenu component when any button is built, since it is
        // cached here once.
        mainMenu = uiManager.mainMenu.GetComponent<MainMenu>();
    }

    public virtual int InterfaceClose(GameObject go)
    {
        return 0;
    }
    public virtual int MenuClose(GameObject go)
    {
        return 0;
    }
    public virtual void ClickButton(GameObject go)
    {
    }
}
