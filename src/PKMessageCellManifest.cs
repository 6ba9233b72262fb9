using UnityEngine.UI;

/// <summary>
/// The kill-feed line of the battle HUD.
/// </summary>
public class PKMessageCellManifest
{
    [UIManifestComment("击杀信息")]
    public Text PKMessaheContent;
}
