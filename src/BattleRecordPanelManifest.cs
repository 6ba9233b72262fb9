using UnityEngine.UI;

/// <summary>
/// UI references for BattleRecordPanel: the player's photo, name and best rank, and the values of
/// the chosen mode.
/// </summary>
public class BattleRecordPanelManifest
{
    [UIManifestComment("头像")]
    public SImage playerIcon;
    [UIManifestComment("名字")]
    public Text playerName;
    [UIManifestComment("最高段位")]
    public Text maxRank;
    [UIManifestComment("段位图标")]
    public SImage gradeIcon;
    public Text battleTimes;
    public Text killNumber;
    public Text survivorNumber;
    public Text survivorRate;
}
