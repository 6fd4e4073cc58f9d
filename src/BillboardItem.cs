using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One review label of the Billboard, kept over its target on screen.
/// </summary>
public class BillboardItem : MonoBehaviour
{
    public Text label;

    public string text
    {
        get { return label.text; }
        set { label.text = value; }
    }

    public void SetParent(Transform parent)
    {
        transform.SetParent(parent, false);
    }

    /// <summary>
    /// Puts the label at the screen point of a world position.
    /// </summary>
    public void SetPosition(Vector3 worldPosition)
    {
        transform.position = Camera.main.WorldToScreenPoint(worldPosition);
    }
}
