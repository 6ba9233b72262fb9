/// <summary>
/// Chooses a piece of equipment for a function: opened with the name of the panel the choice goes
/// to (e.g. "WingRefiningPanel"), or with nothing for enhancement.
/// </summary>
[XLua.Hotfix]
public class EquipSelectPanel : UIBase
{
    public string targetPanel;

    protected override void OnStart()
    {
        targetPanel = m_data != null && m_data.Length > 0 ? m_data[0] as string : null;
    }
}
