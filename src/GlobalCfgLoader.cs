using System.Collections.Generic;

/// <summary>
/// Game-wide tuning values (pickup range, skill intervals, ...) by Domain and Key. Callers convert
/// the raw string themselves and pass their own default.
/// </summary>
public class GlobalCfgLoader : ConfigLoaderBase
{
    private Dictionary<string, Dictionary<string, string>> m_configs = new Dictionary<string, Dictionary<string, string>>();

    protected override void OnLoad()
    {
        ReadConfig<GlobalCfg>("Exported/global_cfg.xml", OnReadRow);
    }

    private void OnReadRow(GlobalCfg cfg)
    {
        if (string.IsNullOrEmpty(cfg.Domain) || cfg.Key == null)
        {
            return;
        }
        Dictionary<string, string> domain;
        if (!m_configs.TryGetValue(cfg.Domain, out domain))
        {
            domain = new Dictionary<string, string>();
            m_configs.Add(cfg.Domain, domain);
        }
        domain[cfg.Key] = cfg.Value;
    }

    protected override void OnUnload()
    {
        m_configs.Clear();
    }

    /// <summary>
    /// Null when the domain or the key is absent.
    /// </summary>
    public string GetValue(string domain, string key)
    {
        Dictionary<string, string> config;
        if (domain == null || key == null || !m_configs.TryGetValue(domain, out config))
        {
            return null;
        }
        string value;
        config.TryGetValue(key, out value);
        return value;
    }
}
