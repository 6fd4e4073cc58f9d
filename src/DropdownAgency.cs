/*
 * Dealer dropdown that holds the dealer array filled in by the form and shows each dealer's
 * address in the open list. On selection it records the chosen dealer and asks for that dealer's
 * car types for the book-drive window.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropdownAgency : Dropdown
{

    public SSSSInfo[] allAgency;
    public SSSSInfo currentAgency;

    public void Start()
    {
        onValueChanged.AddListener(ValueChangeListener);
    }

    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {

        base.OnPointerClick(eventData);

        // Runs after the base click has built the list items, so they exist to be filled.
        FillItem();
    }

    public void FillItem()
    {
        DropdownItem[] items = GetComponentsInChildren<DropdownItem>();

        for (int i = 0; i < items.Length; i++)
        {

            Transform item = items[i].transform;
            if (i == 0)
            {
                item.Find("Address").GetComponent<Text>().text = string.Empty;
                continue;
            }
            item.Find("Address").GetComponent<Text>().text = allAgency[i - 1].address;
        }

    }

    private void ValueChangeListener(int value)
    {

        // Option 0 is the placeholder, so option n maps to allAgency[n-1]: value 3 picks
        // allAgency[2]. Value 0 also reads index 0 but skips the car-type request below.
        int realValue = Mathf.Clamp(value, 0, allAgency.Length);

        currentAgency = allAgency[Mathf.Max(realValue - 1, 0)];

        GlobalControl.agencyID = currentAgency.id;

        TryDriveUI tryDriveUI = UImanager.Instance().windowBookDrive.GetComponent<TryDriveUI>();

        if (realValue > 0)
        {
            BackstageInteraction.Instance().WLManager.GetLogCarType(tryDriveUI.FillCarType, currentAgency.id);
        }

    }

}
