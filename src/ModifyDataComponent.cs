using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the modify menu and its windows for this car: one second-level button per modify window,
/// made from the modify menu's template, a swatch per AllResources material in the colour window
/// and an item per wheel set in the hub window. Child 0 of each window's grid is reused for the
/// first entry, so it stays as the template for the next car.
/// </summary>
public class ModifyDataComponent : BaseComponent
{
    public List<ModifyData> dataList;
    private List<string> arrowShown = new List<string>();

    public ModifyDataComponent()
    {
        componentType = COMPONENT_TYPE.ModifyDataComponent;
    }

    public override void InitComponent()
    {
        base.InitComponent();
        UImanager uiManager = owner.uiManager;
        MainMenu mainMenu = uiManager.mainMenu.GetComponent<MainMenu>();
        dataList = new List<ModifyData>();
        dataList.Add(new ModifyData(ButtonName.BtnColor, uiManager.windowColor.transform));
        dataList.Add(new ModifyData(ButtonName.BtnHub, uiManager.windowHub.transform));

        Material[] materials = uiManager.carPrefab.GetComponent<AllResources>().material;
        List<string> names = new List<string>();
        foreach (Material material in materials)
        {
            names.Add(material.name);
        }
        FillGrid(dataList[0], names);
        for (int i = 0; i < materials.Length; i++)
        {
            dataList[0].window.GetChild(0).GetChild(0).GetChild(0).GetChild(i).Find("Icon").GetComponent<Image>().color = materials[i].color;
        }

        names = new List<string>();
        Transform wheels = owner.GetComponent<ModelComponent>().Wheel_Parent.parent;
        for (int i = 0; wheels.Find("Wheels_" + i) != null; i++)
        {
            names.Add("Wheels_" + i);
        }
        FillGrid(dataList[1], names);

        Transform template = uiManager.modifyMenu.transform.GetChild(0);
        foreach (ModifyData data in dataList)
        {
            GameObject btn = GameObject.Instantiate(template.gameObject, uiManager.modifyMenu.transform);
            btn.name = data.name;
            btn.SetActive(true);
            data.btn = btn.transform;
            UIElasticityEffet elasticity = btn.GetComponent<UIElasticityEffet>();
            elasticity.gridParent = data.window.GetChild(0).GetChild(0).GetChild(0);
            elasticity.gp = elasticity.gridParent.GetComponent<GridLayoutGroup>();
            elasticity.Init();
            mainMenu.SetModifyBtnObj(btn);
            EventTriggerListener.Get(btn).onClick = mainMenu.ClickMethod;
            // A new menu starts open; its window's entries close until the button opens them.
            elasticity.Close();
        }
        uiManager.BtnsDic[ButtonName.BtnModify].btnGO.GetComponent<UIElasticityEffet>().Close();
    }

    /// <summary>
    /// One entry per name in the window's grid, each named and labelled after it; the grid starts
    /// at its first entry, and BtnModifyBase.ScrollIntoView scrolls it within the viewport.
    /// </summary>
    private void FillGrid(ModifyData data, List<string> names)
    {
        Transform grid = data.window.GetChild(0).GetChild(0).GetChild(0);
        for (int i = 0; i < names.Count; i++)
        {
            Transform item = i == 0 ? grid.GetChild(0) : GameObject.Instantiate(grid.GetChild(0).gameObject, grid).transform;
            item.name = names[i];
            item.Find("Select").gameObject.SetActive(i == 0);
            item.Find("Select/Info").gameObject.SetActive(false);
            item.Find("Select/Info/Text").GetComponent<Text>().text = names[i];
        }

        GridLayoutGroup layout = grid.GetComponent<GridLayoutGroup>();
        float contentWidth = (layout.cellSize.x + layout.spacing.x) * names.Count - layout.spacing.x;
        float viewWidth = grid.parent.GetComponent<RectTransform>().rect.width;
        float headValue = Mathf.Max(0, (contentWidth - viewWidth) / 2f);
        grid.localPosition = new Vector3(headValue, grid.localPosition.y, grid.localPosition.z);
        ((BtnModifyBase)owner.uiManager.BtnsDic[data.name]).SetData(headValue, names.Count);
    }

    /// <summary>
    /// The first time a modify button opens, its window's "Arrow" hint shows for three seconds.
    /// </summary>
    public void ArrowShowOnce(string btnName)
    {
        if (arrowShown.Contains(btnName))
        {
            return;
        }
        arrowShown.Add(btnName);
        foreach (ModifyData data in dataList)
        {
            if (data.name == btnName)
            {
                Tool.Instance().StartCustomCoroutine(ShowArrow(data.window.Find("Arrow").gameObject));
            }
        }
    }

    private IEnumerator ShowArrow(GameObject arrow)
    {
        arrow.SetActive(true);
        yield return new WaitForSeconds(3f);
        arrow.SetActive(false);
    }
}
