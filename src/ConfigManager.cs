using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Owns the config tables. Created by GameLauncher once gameConfigure.json is read: it creates and
/// loads every ConfigLoaderBase subclass, then sets isDone. Get&lt;T&gt; hands out the loaded
/// loader (loading it first if it is asked for before that).
/// </summary>
public class ConfigManager : MonoBehaviourSingleton<ConfigManager>
{
    public static bool isDone = false;

    private static readonly Dictionary<Type, ConfigLoaderBase> m_loaders = new Dictionary<Type, ConfigLoaderBase>();
    private static readonly Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();

    protected override void OnCreateInstance()
    {
        isDone = false;
        List<Type> loaderTypes = new List<Type>();
        foreach (Type type in typeof(ConfigLoaderBase).Assembly.GetTypes())
        {
            if (type.IsSubclassOf(typeof(ConfigLoaderBase)) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                loaderTypes.Add(type);
            }
        }
        loaderTypes.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
        for (int i = 0; i < loaderTypes.Count; i++)
        {
            GetLoader(loaderTypes[i]);
        }
        isDone = true;
    }

    public static T Get<T>() where T : ConfigLoaderBase
    {
        return GetLoader(typeof(T)) as T;
    }

    /// <summary>
    /// The loader is registered before it loads, so loaders that ask for each other while loading
    /// get the instance. A loader that throws while loading is logged and keeps what it read.
    /// </summary>
    private static ConfigLoaderBase GetLoader(Type type)
    {
        ConfigLoaderBase loader;
        if (m_loaders.TryGetValue(type, out loader))
        {
            return loader;
        }
        loader = (ConfigLoaderBase)Activator.CreateInstance(type);
        m_loaders.Add(type, loader);
        try
        {
            loader.Load();
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("Config loader {0} failed: {1}", type.Name, e));
        }
        return loader;
    }

    /// <summary>
    /// The rule files named by Exported/rule_list.xml (rows Type, Name, File): for SCENE_RULE a
    /// List&lt;RuleReferenceInfo&gt;, one per scene bundle Name; for OTHERS_RULE one
    /// RuleReferenceInfo. Null when the list names none of that type.
    /// </summary>
    public object GetRuleList(RuleListType type)
    {
        XmlDocument doc = GetDocument("Exported/rule_list.xml", "config.bundle");
        if (doc == null || doc.DocumentElement == null)
        {
            return null;
        }
        List<RuleReferenceInfo> infos = new List<RuleReferenceInfo>();
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            XmlElement row = node as XmlElement;
            if (row == null || row.GetAttribute("Type") != type.ToString())
            {
                continue;
            }
            string name = row.GetAttribute("Name");
            RuleReferenceInfo info = infos.Find(i => i.Name == name);
            if (info == null)
            {
                info = new RuleReferenceInfo();
                info.Name = name;
                infos.Add(info);
            }
            info.RuleList.Add(row.GetAttribute("File"));
        }
        if (type == RuleListType.OTHERS_RULE)
        {
            return infos.Count > 0 ? infos[0] : null;
        }
        return infos.Count > 0 ? infos : null;
    }

    /// <summary>
    /// Reads the XML asset at path (e.g. "Exported/vip_cfg.xml") from the named bundle under
    /// StreamingAssets. Null when the bundle or the asset is missing or the text is not XML.
    /// </summary>
    public static XmlDocument GetDocument(string path, string bundle)
    {
        AssetBundle assetBundle = GetBundle(bundle);
        if (assetBundle == null)
        {
            return null;
        }
        TextAsset text = assetBundle.LoadAsset<TextAsset>(path);
        if (text == null)
        {
            return null;
        }
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text.text);
            return doc;
        }
        catch (XmlException e)
        {
            Debug.LogError(string.Format("Config {0} in {1} is not valid XML: {2}", path, bundle, e.Message));
            return null;
        }
    }

    private static AssetBundle GetBundle(string bundle)
    {
        if (string.IsNullOrEmpty(bundle))
        {
            return null;
        }
        string path = Path.Combine(Application.streamingAssetsPath, bundle);
        AssetBundle assetBundle;
        if (!m_bundles.TryGetValue(path, out assetBundle) || assetBundle == null)
        {
            assetBundle = AssetBundle.LoadFromFile(path);
            if (assetBundle == null)
            {
                return null;
            }
            m_bundles[path] = assetBundle;
        }
        return assetBundle;
    }
}
