/// <summary>
/// One entry of the activity list (ployMenu.xml): the activity's id and its XML file's version.
/// </summary>
public class NewActivityVersionData
{
    public string activity_id;
    public string activity_version;
}
