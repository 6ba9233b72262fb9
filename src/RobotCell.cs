using XLua;

/// <summary>
/// One robot of the garage list (LobbyRobotSelectPanel fills it).
/// </summary>
[Hotfix]
public class RobotCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(RobotCellManifest))]
    public string panelData;
    private RobotCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<RobotCellManifest>(panelData);
    }

    public RobotCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }
}
