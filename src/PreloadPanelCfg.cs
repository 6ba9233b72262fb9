/// <summary>
/// A panel opened on entering the listed scenes (comma-separated scene ids in Scence); MaxDepth -1
/// puts it on the LOW layer, 1 on HIGH, else NORMAL.
/// </summary>
public class PreloadPanelCfg
{
    public string Name;
    public int MaxDepth;
    public string Scence;
}
