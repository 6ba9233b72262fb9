/*
 * Loading builds one key-to-text table per language index from the pack's rows, and lookups use
 * the current language's table with language 1 as the fallback. curLanguageIndex is static and is
 * not reset by OnUnload, so a reload keeps the chosen language instead of rereading the pref.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The language pack: Exported/language_pack.xml, one row per key with one attribute per language,
/// "Lang_{index}" (index = LanguageCfg.ID). GetConfig returns the text in the current language,
/// else in language 1, else an empty string.
/// </summary>
public class LanguagePackLoader : ConfigLoaderBase
{
    /// <summary>The shown language (LanguageCfg.ID); starts from the saved "Language" pref, else 1.</summary>
    public static int curLanguageIndex;

    private const string LangPrefix = "Lang_";
    private Dictionary<int, Dictionary<string, string>> m_texts = new Dictionary<int, Dictionary<string, string>>();

    protected override void OnLoad()
    {
        // Only a non-positive index is replaced, so an index set before loading wins over the
        // saved pref. A missing or zero pref gives 1.
        if (curLanguageIndex <= 0)
        {
            curLanguageIndex = PlayerPrefs.GetInt("Language");
            if (curLanguageIndex <= 0)
            {
                curLanguageIndex = 1;
            }
        }
        XmlDocument doc = ConfigManager.GetDocument("Exported/language_pack.xml", "config.bundle");
        if (doc == null || doc.DocumentElement == null)
        {
            Debug.LogError("language pack not found");
            // The tables stay empty, so every lookup then returns an empty string.
            return;
        }
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            XmlElement row = node as XmlElement;
            if (row == null || !row.HasAttribute("Key"))
            {
                continue;
            }
            string key = row.GetAttribute("Key");
            foreach (XmlAttribute attr in row.Attributes)
            {
                int index;
                // Key and names like "Lang_x" whose suffix is not an integer are skipped; "Lang_2"
                // goes to table 2.
                if (!attr.Name.StartsWith(LangPrefix) || !int.TryParse(attr.Name.Substring(LangPrefix.Length), out index))
                {
                    continue;
                }
                Dictionary<string, string> texts;
                if (!m_texts.TryGetValue(index, out texts))
                {
                    texts = new Dictionary<string, string>();
                    m_texts[index] = texts;
                }
                // A repeated key in a later row overwrites the earlier text for that language.
                texts[key] = attr.Value;
            }
        }
    }

    protected override void OnUnload()
    {
        m_texts.Clear();
    }

    public string GetConfig(string key)
    {
        if (key == null)
        {
            return string.Empty;
        }
        string text;
        Dictionary<string, string> texts;
        if (m_texts.TryGetValue(curLanguageIndex, out texts) && texts.TryGetValue(key, out text))
        {
            return text;
        }
        // Example: with curLanguageIndex 3, a key missing from table 3 but present in table 1
        // returns the language-1 text.
        if (m_texts.TryGetValue(1, out texts) && texts.TryGetValue(key, out text))
        {
            return text;
        }
        return string.Empty;
    }
}
