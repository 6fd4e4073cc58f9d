using UnityEngine;

/// <summary>
/// Switches between the seats inside and the view outside; btn_out is the button back outside.
/// </summary>
public class SwitchSeatsInAndOut : MonoBehaviour
{
    public GameObject btn_out;
}
