/*
 * A pooled loop-view row for a map entry with a player photo, an icon and a name. Init reads the
 * layout from panelData into the manifest, which cellmanifest exposes and Reset clears.
 */
using UnityEngine;
using UnityEngine.UI;
public class MapItemCellManifest
{
    [UIManifestComment("PlayerPhoto")]
    public SImage playerPhoto;
    [UIManifestComment("PlayerIcon")]
    public SImage playerIcon;
    [UIManifestComment("PlayerName")]
    public Text playerName;
}
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MapItemCell : LoopViewPoolCell
{
    [UIComponentManifestAttribute(typeof(MapItemCellManifest))]
    public string panelData;
    private MapItemCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<MapItemCellManifest>(panelData);
    }
    public MapItemCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }
    public override void Reset()
    {
        // Sets both sprites to empty names and empties the name so a reused row keeps nothing from
        // its last player.
        base.Reset();
        m_manifest.playerIcon.SetSpriteName(string.Empty);
        m_manifest.playerPhoto.SetSpriteName(string.Empty);
        m_manifest.playerName.text = string.Empty;
    }
}
