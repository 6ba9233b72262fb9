/*
 * Keeps the scene_list_cfg rows in a dictionary by their ID while loaded, and empties it on
 * unload.
 */
using System.Collections.Generic;

/// <summary>
/// Scene rows keyed by "scene_{sceneConfigID}".
/// </summary>
public class SceneListCfgLoader : ConfigLoaderBase
{
    private Dictionary<string, SceneListCfg> m_data = new Dictionary<string, SceneListCfg>();

    protected override void OnLoad()
    {
        ReadConfig<SceneListCfg>("Exported/scene_list_cfg.xml", OnReadRow);
    }

    private void OnReadRow(SceneListCfg cfg)
    {
        // Rows with no ID are dropped; when an ID repeats, the last row read is kept.
        if (!string.IsNullOrEmpty(cfg.ID))
        {
            m_data[cfg.ID] = cfg;
        }
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for an unknown key.
    /// </summary>
    public SceneListCfg GetConfig(string key)
    {
        SceneListCfg cfg = null;
        // Dictionary lookups throw on a null key, so a null key simply yields null.
        if (key != null)
        {
            m_data.TryGetValue(key, out cfg);
        }
        return cfg;
    }
}
