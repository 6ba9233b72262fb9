/// <summary>
/// One kill-feed line of DualTouchPanel's PKMessage list.
/// </summary>
public class PKMessageCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(PKMessageCellManifest))]
    public string panelData;
    private PKMessageCellManifest m_manifest;

    public PKMessageCellManifest cellmanifest
    {
        get { return m_manifest; }
    }

    public override void Init()
    {
        m_manifest = ReadManifest<PKMessageCellManifest>(panelData);
    }

    /// <summary>
    /// Clears the line so a reused pooled cell shows nothing from its last entry.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        m_manifest.PKMessaheContent.text = string.Empty;
    }
}
