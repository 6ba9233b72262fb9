/*
 * Pooled overhead name cell with accept and success markers; Init reads the manifest and Reset
 * clears the name and hides both markers, so a reused cell starts blank.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModelTopNameCellManifest
{
    [UIManifestComment("名字")]
    public Text nameText;
    public Transform accept;
    public Transform success;
}

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ModelTopNameCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ModelTopNameCellManifest))]
    public string panelData;

    ModelTopNameCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = this.ReadManifest<ModelTopNameCellManifest>(panelData);
    }

    public ModelTopNameCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }

    /// <summary>
    /// Both markers are hidden so a reused cell shows neither.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        m_manifest.nameText.text = string.Empty;
        m_manifest.accept.gameObject.SetActive(false);
        m_manifest.success.gameObject.SetActive(false);
    }
}
