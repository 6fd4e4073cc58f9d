/// <summary>
/// The components a CarBase can hold, one of each.
/// </summary>
public enum COMPONENT_TYPE
{
    ModelComponent,
    DriveComponent,
    AnimatorComponent,
    ModifyDataComponent
}
