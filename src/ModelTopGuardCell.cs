/*
 * Pooled overhead cell with a guard slider and name label; Init reads the manifest and Reset
 * restores a full slider and an empty name for reuse.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ModelTopGuardCellManifest
{
    public Slider guardSlider;
    public Text nametText;
}

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ModelTopGuardCell : LoopViewPoolCell {

    [UIComponentManifest(typeof(ModelTopGuardCellManifest))]
    public string panelData;

    ModelTopGuardCellManifest manifest;

    public override void Init()
    {
        manifest = this.ReadManifest<ModelTopGuardCellManifest>(panelData);
    }

    public ModelTopGuardCellManifest cellmanifest
    {
        get
        {
            return manifest;
        }
    }

    public override void Reset()
    {
        base.Reset();
        // 1 is the Unity slider's default maximum, so this shows full.
        manifest.guardSlider.value = 1;
        manifest.nametText.text = string.Empty;
    }

}
