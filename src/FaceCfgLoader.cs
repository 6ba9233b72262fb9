using System.Collections.Generic;

/// <summary>
/// Player portraits keyed by face id.
/// </summary>
public class FaceCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, FaceCfg> m_data = new Dictionary<int, FaceCfg>();

    protected override void OnLoad()
    {
        ReadConfig<FaceCfg>("Exported/face_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(FaceCfg row)
    {
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for an unknown face id.
    /// </summary>
    public FaceCfg GetConfig(int id)
    {
        FaceCfg data;
        m_data.TryGetValue(id, out data);
        return data;
    }
}
