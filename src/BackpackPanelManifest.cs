using UnityEngine.EventSystems;

/// <summary>
/// Bindings for the backpack panel: the destroy/sell button that opens the auto-sell panel.
/// </summary>
public class BackpackPanelManifest
{
    [UIManifestComment("销毁按钮")]
    public TriggerListener m_sell;
}
