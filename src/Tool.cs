using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for classes that are not MonoBehaviours, and formats read-outs.
/// </summary>
public class Tool : MonoBehaviour
{
    private static Tool m_Instance;

    public static Tool Instance()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject("Tool");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<Tool>();
        }
        return m_Instance;
    }

    public void StartCustomCoroutine(IEnumerator customCoroutine)
    {
        StartCoroutine(customCoroutine);
    }

    /// <summary>
    /// Shows value with at most digits integer digits and exactly decimals decimals; a larger
    /// value shows the largest such number, e.g. (3, 0, 1234.5f) gives "999".
    /// </summary>
    public string LimitFloatDigit(int digits, int decimals, float value)
    {
        float max = Mathf.Pow(10, digits) - Mathf.Pow(10, -decimals);
        value = Mathf.Clamp(value, -max, max);
        return value.ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture);
    }
}
