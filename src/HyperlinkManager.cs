/// <summary>
/// Hyperlinks inside chat and message texts; created at start-up with the other managers.
/// </summary>
public class HyperlinkManager : MonoBehaviourSingleton<HyperlinkManager>
{
    /// <summary>
    /// Runs the hyperlink event of that id (HyperlinkEventCfg): opens the panel it leads to.
    /// </summary>
    public static void BeginHyperlink(int eventId)
    {
        HyperlinkEventCfg cfg = ConfigManager.Get<HyperlinkEventCfgLoader>().GetValue(eventId);
        if (cfg == null)
        {
            UnityEngine.Debug.LogWarning("no hyperlink event " + eventId);
            return;
        }
        if (!string.IsNullOrEmpty(cfg.Panel))
        {
            PanelManager.OpenPanel(cfg.Panel);
        }
    }
}
