using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The activity list (ployMenu): root "l", one "i" per activity with its id in "b" and its
/// version in "u". The app's copy is ployMenuFilePath + ".xml" in config.bundle; the downloaded
/// copy is ployMenu.xml in the activity folder (LocalFolder).
/// </summary>
public class PloyMenuLoader : ConfigLoaderBase
{
    public static string ployMenuFilePath = "Exported/ployMenu";

    private List<string> m_activityIds = new List<string>();

    /// <summary>
    /// Where NewActivityVersionManage saves the downloaded activity files.
    /// </summary>
    public static string LocalFolder
    {
        get { return string.Format("{0}{1}/Config/Activity", NewActivityVersionManage.persistentReleasePath, Singleton<ServiceInfo>.Instance.fully_aid); }
    }

    protected override void OnLoad()
    {
        LoadXML(ployMenuFilePath, true);
    }

    protected override void OnUnload()
    {
        m_activityIds.Clear();
    }

    /// <summary>
    /// Reads the app's copy (fromBundle) or the downloaded copy of the list at path (without
    /// ".xml"). False, keeping the ids read before, when that copy is missing or not XML.
    /// </summary>
    public bool LoadXML(string path, bool fromBundle)
    {
        XmlDocument doc = null;
        if (fromBundle)
        {
            doc = ConfigManager.GetDocument(path + ".xml", "config.bundle");
        }
        else
        {
            string file = string.Format("{0}/{1}.xml", LocalFolder, Path.GetFileName(path));
            if (File.Exists(file))
            {
                try
                {
                    doc = new XmlDocument();
                    doc.Load(file);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    doc = null;
                }
            }
        }
        if (doc == null || doc.DocumentElement == null || doc.DocumentElement.Name != "l")
        {
            return false;
        }
        m_activityIds.Clear();
        foreach (XmlNode node in doc.DocumentElement.SelectNodes("i"))
        {
            string id = ((XmlElement)node).GetAttribute("b");
            if (!m_activityIds.Contains(id))
            {
                m_activityIds.Add(id);
            }
        }
        return true;
    }

    /// <summary>
    /// The ids on the list last read, in its order.
    /// </summary>
    public List<string> GetActivityIds()
    {
        return m_activityIds;
    }
}
