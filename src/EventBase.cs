/// <summary>
/// Empty event base type; the source-check handler receives events as it and casts them down.
/// </summary>
public class EventBase
{
    public EventBase()
    {
    }
}
