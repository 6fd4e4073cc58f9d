/// <summary>
/// Empty base type shared by the CarNodeTable and CarType rows.
/// </summary>
public class DatasBase
{

}
