/// <summary>
/// The screen shown while reconnecting to the server; it is only opened and closed.
/// </summary>
[XLua.Hotfix]
public class ConnectionwWaitPanel : UIBase
{
}
