using XLua;

/// <summary>
/// One letter of LobbyFriendPanel's mailbox; the panel binds the click on its TriggerListener.
/// </summary>
[Hotfix]
public class MailListCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(MailListCellManifest))]
    public string panelData;
    private MailListCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<MailListCellManifest>(panelData);
    }

    public MailListCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }
}
