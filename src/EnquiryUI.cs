/*
 * Enquiry form that reuses the book-drive form's fields and checks but posts an enquiry, shows
 * enquiry texts for the result and resets the enquiry nav button on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnquiryUI : TryDriveUI
{

    protected override void CloseOnClick(GameObject go)
    {
        // ClosePage is called directly instead of base.CloseOnClick, which would run TryDriveUI's
        // close and reset the book-drive nav button.
        ClosePage();

        if (CheckFocus())
        {
            return;
        }

        if (MainMenu.canClick)
        {
            Transform btnTrans = UImanager.Instance().BtnsDic[ButtonName.BtnEnquiry].btnGO.transform;
            btnTrans.Find("Select").gameObject.SetActive(false);
            btnTrans.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
            btnTrans.Find("Icon").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            gameObject.SetActive(false);
            UImanager.Instance().backapp.SetActive(true);
        }
    }

    protected override void ConfirmOnClick(GameObject go)
    {
        if (CheckInput())
        {

            GlobalControl.tele = phoneInputField.text;
            GlobalControl.userName = nameInputfield.text;

            // The method group binds to this class's SubmitCallback, which hides TryDriveUI's
            // method of the same name.
            BackstageInteraction.Instance().WLManager.PostLogEnquiry(SubmitCallback);
        }

    }

    public void SubmitCallback(JsonToObj jsonToObj)
    {
        // An empty reply and a form whose ok is missing or "0" both count as failure; only success
        // closes the panel.
        if(jsonToObj.IsJsonNull)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["EnquiryFailure"].Content, null));
            return;
        }

        Form form = jsonToObj.JsonToForm();
        if (string.IsNullOrEmpty(form.ok) || form.ok == "0")
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["EnquiryFailure"].Content, null));
            return;
        }
        
        HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["EnquirySucess"].Content, null));
        CloseOnClick(null);
    }
}
