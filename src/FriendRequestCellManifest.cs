using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Bindings for one friend request: who asks, and the agree and refuse buttons.
/// </summary>
public class FriendRequestCellManifest
{
    [UIManifestComment("玩家名")]
    public Text playerName;
    [UIManifestComment("申请文字")]
    public Text beAdd;
    [UIManifestComment("段位")]
    public Text playerRank;
    [UIManifestComment("段位图标")]
    public SImage rankIcon;
    [UIManifestComment("头像")]
    public SImage playerPhoto;
    [UIManifestComment("同意")]
    public TriggerListener agree;
    [UIManifestComment("拒绝")]
    public TriggerListener refuse;
}
