/*
 * Pairs a name with a window transform; the constructor leaves btn null.
 */
using UnityEngine;

public class ModifyData {
    public string name;
    public Transform btn;
    public Transform window;

    public ModifyData(string name, Transform window)
    {
        this.name = name;
        this.window = window;
    }
}
