/// <summary>
/// One hotspot as the media's HotPointInfo.xml lists it; localPath is where its picture is kept.
/// </summary>
public class HotPointInfo
{
    public string name;
    public string sourceURL;
    public string carTitle;
    public string hotPointTitle;
    public string content;
    public string sourceType;
    public string part;
    public string number;
    public string version;
    /// <summary>
    /// The constructor does not set localPath, so it stays null until it is assigned.
    /// </summary>
    public string localPath;

    /// <summary>
    /// Takes every field except localPath, in the order the fields are declared.
    /// </summary>
    public HotPointInfo(string name, string sourceURL, string carTitle, string hotPointTitle, string content, string sourceType, string part, string number, string version)
    {
        this.name = name;
        this.sourceURL = sourceURL;
        this.carTitle = carTitle;
        this.hotPointTitle = hotPointTitle;
        this.content = content;
        this.sourceType = sourceType;
        this.part = part;
        this.number = number;
        this.version = version;
    }
}

public class HotPointListInfo
{
    /// <summary>
    /// Wraps the hotspot list in one object, with the array as its only field.
    /// </summary>
    public HotPointInfo[] hotPoint;
}
