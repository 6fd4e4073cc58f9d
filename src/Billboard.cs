/*
 * Keeps floating labels, one per target transform, moved over their targets every frame. Targets
 * arrive through the static BillboardEvent, which Awake subscribes to and OnDestroy unsubscribes
 * from, and the object starts inactive. Each label copies its target's Text, so every target needs
 * a Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Billboard : MonoBehaviour
{
    private Transform cacheTransform;
    private Transform[] targetTfs;
    private BillboardItem[] billboardItems;
    public GameObject itemObject;
    private int count;



    private bool showBillboard = true;

    void Awake()
    {
        cacheTransform = transform;

        EventCenter.BillboardEvent.SetBillboardTargetEvent += SetBillboardTarget;

        gameObject.SetActive(false);
    }
    void OnDestroy()
    {
        EventCenter.BillboardEvent.SetBillboardTargetEvent -= SetBillboardTarget;
    }
    void SetBillboardTarget(Transform[] targetTfs)
    {
        // The labels of the car before give way to the new targets' labels.
        if (billboardItems != null)
        {
            foreach (BillboardItem item in billboardItems)
            {
                if (item != null)
                {
                    Destroy(item.gameObject);
                }
            }
        }
        this.targetTfs = targetTfs;

        count = targetTfs.Length;

        // The array and count are replaced as a whole, so labels always match the latest targets
        // one to one.
        billboardItems = new BillboardItem[count];

        GameObject tempItem;
        for (int i = 0; i < count; i++)
        {
            tempItem = Instantiate(itemObject);
            billboardItems[i] = tempItem.GetComponent<BillboardItem>();
            billboardItems[i].text = targetTfs[i].gameObject.GetComponent<Text>().text;
            billboardItems[i].SetParent(cacheTransform);
            billboardItems[i].name = targetTfs[i].name;
        }
    }

    /// <summary>
    /// Moves each label to its target's world position; it does nothing until the first set of
    /// targets has arrived.
    /// </summary>
    void SetPosition()
    {
        if (targetTfs != null)
        {
            for (int i = 0; i < count; i++)
            {
                billboardItems[i].SetPosition(targetTfs[i].position);
            }
        }

    }

    void Update()
    {
        if (showBillboard)
        {
            SetPosition();
        }
    }
}
