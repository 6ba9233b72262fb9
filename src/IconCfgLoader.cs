using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Which texture bundle holds each icon (Exported/icon_cfg.xml, rows Name and Bundle).
/// </summary>
public class IconCfgLoader : ConfigLoaderBase
{
    private Dictionary<string, string> m_bundles = new Dictionary<string, string>();

    protected override void OnLoad()
    {
        XmlDocument doc = ConfigManager.GetDocument("Exported/icon_cfg.xml", "config.bundle");
        if (doc == null || doc.DocumentElement == null)
        {
            Debug.LogError("icon config not found");
            return;
        }
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            XmlElement row = node as XmlElement;
            if (row != null && row.HasAttribute("Name"))
            {
                m_bundles[row.GetAttribute("Name")] = row.GetAttribute("Bundle");
            }
        }
    }

    protected override void OnUnload()
    {
        m_bundles.Clear();
    }

    /// <summary>The bundle name of the icon, or null if it is not listed.</summary>
    public string GetBundleName(string assetName)
    {
        string bundle = null;
        if (assetName != null)
        {
            m_bundles.TryGetValue(assetName, out bundle);
        }
        return string.IsNullOrEmpty(bundle) ? null : bundle;
    }
}
