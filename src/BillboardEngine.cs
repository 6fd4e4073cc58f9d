/*
 * Gathers the Text-bearing transforms under this object and hands them to Billboard through
 * BillboardEvent. InitTransform must run before SetBillboardTarget, or a null array is raised and
 * the receiver fails reading its length. Awake hides direct children with empty text and keeps
 * Bill and BillUI in the static UIlist while this object lives.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class BillboardEngine : MonoBehaviour
{
    public GameObject BillUI;
    public GameObject Bill;
    public GameObject Billboard;
    private Transform[] billboardTfs;
    public static bool isOPENED = false;
    public static List<GameObject> UIlist = new List<GameObject>();

    void Awake()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Every direct child is read as a Text here, so each must carry one.
            if (this.transform.GetChild(i).GetComponent<Text>().text == "")
            {
                this.transform.GetChild(i).gameObject.SetActive(false);

            }
        }
        // UIlist is static: each Awake adds two entries and OnDestroy takes them out again.
        UIlist.Add(Bill);
        UIlist.Add(BillUI);

    }

    void OnDestroy()
    {
        UIlist.Remove(Bill);
        UIlist.Remove(BillUI);
    }

    public void SetBillboardTarget()
    {
        EventCenter.BillboardEvent.RaiseSetBillboardTarget(billboardTfs);
    }

    public void InitTransform()
    {
        // This overload skips inactive objects, so children hidden in Awake are left out; the root
        // itself counts if it has a Text.
        Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();
        int len = trans.Length;
        List<Transform> transList = new List<Transform>();
        for (int i = 0; i < len; i++)
        {
            if (trans[i].GetComponent<Text>() != null)
            {
                transList.Add(trans[i]);
            }
        }
        billboardTfs = transList.ToArray();
    }

}
