/*
 * Reads the face rows into an id-keyed map on load and clears it on unload. GetConfig reads from
 * that map between those two calls.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The portraits (Exported/face_cfg.xml) by id; null for an unknown id.
/// </summary>
public class FaceCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, FaceCfg> m_data = new Dictionary<int, FaceCfg>();

    protected override void OnLoad()
    {
        ReadConfig<FaceCfg>("Exported/face_cfg.xml", new Action<FaceCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(FaceCfg row)
    {
        // When two rows share an ID, the last one read wins.
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public FaceCfg GetConfig(int id)
    {
        FaceCfg cfg;
        m_data.TryGetValue(id, out cfg);
        // cfg is null when TryGetValue finds no entry.
        return cfg;
    }
}
