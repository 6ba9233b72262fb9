using System.Collections.Generic;

/// <summary>
/// Client-side tuning values by group and key.
/// </summary>
public class ClientSystemCfgLoader : ConfigLoaderBase
{
    private Dictionary<string, string> m_data = new Dictionary<string, string>();

    protected override void OnLoad()
    {
        ReadConfig<ClientSystemCfg>("Exported/client_system_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(ClientSystemCfg row)
    {
        m_data[row.Group + "/" + row.Key] = row.Value;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null when the group has no such key.
    /// </summary>
    public string GetSystemConfig(string group, string key)
    {
        string value;
        m_data.TryGetValue(group + "/" + key, out value);
        return value;
    }
}
