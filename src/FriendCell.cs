using XLua;

/// <summary>
/// One friend of LobbyFriendPanel's friend list; a click on it goes to the panel's OnClickFriend.
/// </summary>
[Hotfix]
public class FriendCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(FriendCellManifest))]
    public string panelData;
    private FriendCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<FriendCellManifest>(panelData);
    }

    public FriendCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }
}
