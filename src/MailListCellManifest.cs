using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bindings for one letter of the mailbox list.
/// </summary>
public class MailListCellManifest
{
    [UIManifestComment("标题")]
    public Text mailName;
    [UIManifestComment("时间")]
    public Text mailTime;
    [UIManifestComment("已读")]
    public Text isread;
    [UIManifestComment("附件图标")]
    public Transform icon;
}
