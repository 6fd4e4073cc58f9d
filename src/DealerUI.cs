/*
 * Dealer contact panel built on the shared province, city and dealer form. Confirm checks the
 * three picks, shows the tishi popup and posts a request through the backstage manager. The call
 * button dials the phone of the dealer picked in the child DropdownAgency. Closing resets the
 * agency nav button and shows the back-to-app object, and opening depends on the agency permission
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class DealerUI : FormUI
{

    public GameObject call;
    public GameObject cancle;

    public GameObject tishi;


    public override void Init()
    {

        base.Init();

        // Assigning onClick replaces any earlier handler, so repeated Init calls keep one handler
        // per button.
        EventTriggerListener.Get(call).onClick = CallOnClick;
        EventTriggerListener.Get(cancle).onClick = CancelOnClick;

    }


    protected override void ConfirmOnClick(GameObject go)
    {
        if (CheckInput())
        {

            tishi.SetActive(true);

            BackstageInteraction.Instance().WLManager.PostLogTele(SubmitCallback);
        }

    }

    private void CallOnClick(GameObject go)
    {
        Debug.Log(GetComponentInChildren<DropdownAgency>().currentAgency);

        // currentAgency is set by DropdownAgency's value-change listener; while it is null there
        // is no number to read, so a hint is shown instead.
        if (GetComponentInChildren<DropdownAgency>().currentAgency == null)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputAgency"].Content, delegate ()
            {
                Debug.Log("请选择经销商！");
            }));
            return;
        }
        string phone = GetComponentInChildren<DropdownAgency>().currentAgency.call;
        if (string.IsNullOrEmpty(phone))
        {
            HintManager.Instance.Show(new HintMode(string.Empty,null));
            return;
        }
        Application.OpenURL("tel://" + phone);

        //隐藏窗体弹窗
        tishi.SetActive(false);

        CloseOnClick(null);
    }


    private void CancelOnClick(GameObject go)
    {
        tishi.SetActive(false);
    }


    public void OpenPage()
    {
        // Only the exact string "1" grants access; otherwise the hint's callback hides the first
        // child of the agency nav button and the panel stays inactive.
        bool permission = GlobalControl.permission.agency == "1";
        if (!permission)
        {
            GameObject btn = UImanager.Instance().BtnsDic[ButtonName.BtnAgency].btnGO;
            GameObject select = btn.transform.GetChild(0).gameObject;
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["Coming"].Content, delegate () {
                select.SetActive(false);
            }));
            return;
        }
        gameObject.SetActive(true);
    }




    private void SubmitCallback(JsonToObj jsonToObj)
    {
        Form form = jsonToObj.JsonToForm();
        if (string.IsNullOrEmpty(form.ok) || form.ok == "0")
        {
            return;
        }
    }

    protected override void CloseOnClick(GameObject go)
    {
        base.CloseOnClick(go);
        if (MainMenu.canClick)
        {
            Transform btnTrans = UImanager.Instance().BtnsDic[ButtonName.BtnAgency].btnGO.transform;
            btnTrans.Find("Select").gameObject.SetActive(false);
            btnTrans.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
            btnTrans.Find("Icon").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);

            gameObject.SetActive(false);
            UImanager.Instance().backapp.SetActive(true);
        }
    }
}
