/// <summary>
/// The loading chain's steps: each finished step raises "CheckSource" with its name.
/// </summary>
public class CheckSourceEvent : EventBase
{
    public string SourceType;

    public CheckSourceEvent(string sourceType)
    {
        SourceType = sourceType;
    }
}

public class ColorEvent : EventBase
{
    public string ColorName;

    public ColorEvent(string colorName)
    {
        ColorName = colorName;
    }
}

/// <summary>
/// A menu's elastic open or close started; name is the menu button's name.
/// </summary>
public class StartElasticityEvent : EventBase
{
    public string name;
    public bool isOpen;

    public StartElasticityEvent(string name, bool isOpen)
    {
        this.name = name;
        this.isOpen = isOpen;
    }
}

/// <summary>
/// A menu's elastic open or close ended.
/// </summary>
public class EndElasticityEvent : EventBase
{
    public string name;
    public bool isOpen;

    public EndElasticityEvent(string name, bool isOpen)
    {
        this.name = name;
        this.isOpen = isOpen;
    }
}
