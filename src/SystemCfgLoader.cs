/*
 * Builds a two-level lookup from system rows, with Domain as the outer key and Key as the inner
 * key, so GetSystemConfig can resolve a string setting by both.
 */
using System.Collections.Generic;

public class SystemCfg
{
	public int ID;
	public string Domain;
	public string Key;
	public string Value;
	public string EditorComment;
}

public class SystemCfgLoader : ConfigLoaderBase
{
	Dictionary<string, Dictionary<string, string>> m_configs = new Dictionary<string, Dictionary<string, string>>();
	protected override void OnLoad()
	{
        ReadConfig<SystemCfg>("Exported/system_cfg.xml", ReadRow, "config.bundle");
	}

	void ReadRow(SystemCfg cfg)
	{
		Dictionary<string, string> config;
		if (!m_configs.TryGetValue(cfg.Domain, out config))
		{
			config = new Dictionary<string, string>();
			m_configs.Add(cfg.Domain, config);
		}
		// Add throws on a repeated Key within one domain, unlike the indexer assignment the other
		// loaders use.
		config.Add(cfg.Key, cfg.Value);
	}

	protected override void OnUnload()
	{
		m_configs.Clear();
	}

	public string GetSystemConfig(string domain, string key)
	{
		Dictionary<string, string> config;
		if (!m_configs.TryGetValue(domain, out config))
			return null;
		string value;
		// A missing key leaves value null, so an unknown domain and an unknown key both return
		// null.
		config.TryGetValue(key, out value);
		return value;
	}
}
