/// <summary>
/// A hint to show: a text, or the wait sign; callback runs when a text hint closes.
/// </summary>
public class HintMode
{
    public enum EHintType
    {
        text,
        wait
    }

    public delegate void HintCallBack();

    public EHintType type;
    public string text;
    public HintCallBack callback;

    public HintMode(string text, HintCallBack callback)
    {
        type = EHintType.text;
        this.text = text;
        this.callback = callback;
    }

    public HintMode(EHintType type, HintCallBack callback)
    {
        this.type = type;
        text = string.Empty;
        this.callback = callback;
    }
}
