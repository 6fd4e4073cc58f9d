/// <summary>
/// The two kinds of car part a remould can change.
/// </summary>
public enum ERemouldType
{
    Wheel,
    Window
}
