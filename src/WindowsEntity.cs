/// <summary>
/// Door entity subtype that adds nothing to DoorEntityBase.
/// </summary>
[XLua.Hotfix]
public class WindowsEntity : DoorEntityBase
{
    public WindowsEntity()
    {
    }
}
