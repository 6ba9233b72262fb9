using UnityEngine.UI;

/// <summary>
/// Bindings for one friend of the friend list.
/// </summary>
public class FriendCellManifest
{
    [UIManifestComment("好友名")]
    public Text friendName;
    [UIManifestComment("在线状态")]
    public Text friendState;
    [UIManifestComment("段位")]
    public Text playerRank;
    [UIManifestComment("段位图标")]
    public SImage rankIcon;
    [UIManifestComment("头像")]
    public SImage friendPhoto;
}
