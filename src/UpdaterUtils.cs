using System.Xml;
using UnityEngine;

/// <summary>
/// Paths and parsing shared by the updater and the launcher. streamingAsset is a URL prefix for
/// WWW; persistentDataPath is a plain folder path. Both end with a slash, so a file name is
/// appended directly.
/// </summary>
public static class UpdaterUtils
{
    public static string streamingAsset
    {
        get { return "file://" + Application.streamingAssetsPath + "/"; }
    }

    public static string persistentDataPath
    {
        get { return Application.persistentDataPath + "/"; }
    }

    /// <summary>
    /// Reads Patches.xml: &lt;Patches packversion="3"&gt;&lt;File name="3.zip" crc=".." size=".."/&gt;...
    /// </summary>
    public static RequestInfo ParseRequestInfo(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        RequestInfo info = new RequestInfo();
        int.TryParse(root.GetAttribute("packversion"), out info.packversion);
        foreach (XmlNode node in root.ChildNodes)
        {
            XmlElement e = node as XmlElement;
            if (e == null)
            {
                continue;
            }
            RequestFileInfo file = new RequestFileInfo();
            file.name = e.GetAttribute("name");
            file.crc = e.GetAttribute("crc");
            long.TryParse(e.GetAttribute("size"), out file.size);
            info.filelist.Add(file);
        }
        return info;
    }
}
