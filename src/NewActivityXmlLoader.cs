using System.Xml;

/// <summary>
/// The settings every activity's XML file (ploy/&lt;id&gt;.xml) carries, read from its root
/// element's attributes of the same names; SubActivity lists the sub activities as "a,b,c".
/// </summary>
public class NewActivityXmlLoader : INewActivityXmlLoader
{
    public override void Load(XmlDocument xmlDoc, string x)
    {
        this.x = x;
        XmlElement root = xmlDoc.DocumentElement;
        ActivityId = GameConvert.IntConvert(root.GetAttribute("ActivityId"));
        ModelStyle = GameConvert.IntConvert(root.GetAttribute("ModelStyle"));
        Photo = root.GetAttribute("Photo");
        MenuName = root.GetAttribute("MenuName");
        OpenType = root.GetAttribute("OpenType");
        OpenTime = root.GetAttribute("OpenTime");
        CloseTime = root.GetAttribute("CloseTime");
        ShowNum = root.GetAttribute("ShowNum");
        ShowInActivityList = GameConvert.IntConvert(root.GetAttribute("ShowInActivityList"));
        Version = root.GetAttribute("Version");
        SubActivityS.Clear();
        foreach (string sub in GameConvert.StringSplit(root.GetAttribute("SubActivity"), ','))
        {
            SubActivityS.Add(GameConvert.IntConvert(sub));
        }
    }
}
