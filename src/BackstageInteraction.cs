/// <summary>
/// The reports to the vendor's log service, one call per user operation, each sent under its
/// WatchLogManager.GetLogOperation key.
/// </summary>
public class BackstageInteraction
{
    /// <summary>
    /// Created on the first call to Instance and reused from then on.
    /// </summary>
    private static BackstageInteraction m_Instance;

    /// <summary>
    /// Each report method below passes its key and value straight to this manager.
    /// </summary>
    public WatchLogManager WLManager = new WatchLogManager();

    public static BackstageInteraction Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new BackstageInteraction();
        }
        return m_Instance;
    }

    public void InitTokenInfo()
    {
        WLManager.GetTokenInfo();
    }

    public void Agency(string value)
    {
        WLManager.GetLogOperation("dealer_open", value);
    }

    public void BookDrive(string value)
    {
        WLManager.GetLogOperation("testdrive_open", value);
    }

    public void Evaluate(string value)
    {
        WLManager.GetLogOperation("evaluation", value);
    }

    public void Price(string value)
    {
        WLManager.GetLogOperation("price", value);
    }

    /// <summary>
    /// Test and Share pass the caller's own key through, while the other methods fix their key
    /// themselves.
    /// </summary>
    public void Test(string key, string value)
    {
        WLManager.GetLogOperation(key, value);
    }

    public void Share(string key, string value)
    {
        WLManager.GetLogOperation(key, value);
    }

    /// <summary>
    /// The colour and hub changes are reported under separate keys, "color" and "hub".
    /// </summary>
    public void ModifyColor(string value)
    {
        WLManager.GetLogOperation("color", value);
    }

    public void ModifyHub(string value)
    {
        WLManager.GetLogOperation("hub", value);
    }
}
