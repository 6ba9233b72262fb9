using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Smart AI trees, one file each: Exported/smart/{id}.xml, whose root element is the tree's root
/// node (tag names make the node classes, see SmartUtils). A tree is built on first use and kept.
/// </summary>
public class SmartCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, SmartBase> m_smarts = new Dictionary<int, SmartBase>();

    protected override void OnLoad()
    {
    }

    protected override void OnUnload()
    {
        m_smarts.Clear();
    }

    /// <summary>
    /// Null when there is no such tree or its root is not a known node.
    /// </summary>
    public SmartBase GetSmart(int id)
    {
        SmartBase smart;
        if (m_smarts.TryGetValue(id, out smart))
        {
            return smart;
        }

        XmlDocument doc = ConfigManager.GetDocument(string.Format("Exported/smart/{0}.xml", id), "config.bundle");
        XmlElement root = doc != null ? doc.DocumentElement : null;
        if (root != null)
        {
            smart = SmartUtils.GetSmartBase(root.Name);
            if (smart != null && !smart.OnLoad(null, root))
            {
                smart = null;
            }
        }
        m_smarts[id] = smart;
        return smart;
    }
}
