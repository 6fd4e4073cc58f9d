using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a text hint for showSeconds, then closes it and runs its callback; a new hint closes the
/// one shown first. The wait sign stays until Off.
/// </summary>
public class HintManager : MonoBehaviour
{
    public static HintManager Instance;
    public GameObject hint;
    public Text hintText;
    public GameObject wait;
    public float showSeconds = 2f;
    private HintMode current;

    void Awake()
    {
        Instance = this;
        hint.SetActive(false);
        wait.SetActive(false);
    }

    public void Show(HintMode mode)
    {
        if (mode.type == HintMode.EHintType.wait)
        {
            wait.SetActive(true);
            return;
        }
        StopCoroutine("CloseLater");
        Close();
        current = mode;
        hintText.text = mode.text;
        hint.SetActive(true);
        StartCoroutine("CloseLater");
    }

    public void Off(HintMode mode)
    {
        if (mode.type == HintMode.EHintType.wait)
        {
            wait.SetActive(false);
            return;
        }
        StopCoroutine("CloseLater");
        Close();
    }

    IEnumerator CloseLater()
    {
        yield return new WaitForSeconds(showSeconds);
        Close();
    }

    void Close()
    {
        if (current == null)
        {
            return;
        }
        HintMode closed = current;
        current = null;
        hint.SetActive(false);
        if (closed.callback != null)
        {
            closed.callback();
        }
    }
}
