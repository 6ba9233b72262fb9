/*
 * Reads the server list JSON once on load into a lookup by idx, plus a list of keys in first-seen
 * order; entries without an idx are skipped.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The server list: the JSON array the updater keeps at "server_list_local" (falling back to
/// streamingAssets/server_list.json), in file order; the last entry is the default server.
/// </summary>
public class ServerListCfgLoader : ConfigLoaderBase
{
    private List<string> m_keys = new List<string>();
    private Dictionary<string, ServerListCfg> m_data = new Dictionary<string, ServerListCfg>();

    protected override void OnLoad()
    {
        string path = GameInfoManager.GetAttibute("server_list_local");
        // An unset or nonexistent path falls back to the copy in streamingAssets; if neither file
        // exists, the loader logs an error and stays empty.
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            path = Path.Combine(Application.streamingAssetsPath, "server_list.json");
        }
        if (!File.Exists(path))
        {
            Debug.LogError("server list not found: " + path);
            return;
        }
        List<ServerListCfg> list = JsonMapper.ToObject<List<ServerListCfg>>(File.ReadAllText(path));
        foreach (ServerListCfg cfg in list)
        {
            if (cfg == null || string.IsNullOrEmpty(cfg.idx))
            {
                continue;
            }
            // A repeated idx keeps its first position but takes the later entry: idx a, b, a gives
            // keys a, b, with the second a's config.
            if (!m_data.ContainsKey(cfg.idx))
            {
                m_keys.Add(cfg.idx);
            }
            m_data[cfg.idx] = cfg;
        }
    }

    protected override void OnUnload()
    {
        m_keys.Clear();
        m_data.Clear();
    }

    public List<string> GetKeys()
    {
        return m_keys;
    }

    /// <summary>Null for an unknown key.</summary>
    public ServerListCfg GetConfig(string key)
    {
        ServerListCfg cfg = null;
        if (key != null)
        {
            // A null key returns null instead of throwing from the dictionary.
            m_data.TryGetValue(key, out cfg);
        }
        return cfg;
    }
}
