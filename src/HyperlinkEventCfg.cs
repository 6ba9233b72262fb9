/// <summary>
/// hyperlink_event_cfg.xml row: a "where to get" link: its icon and texts in the item tip, and
/// the panel it opens.
/// </summary>
public class HyperlinkEventCfg
{
    public int ID;
    public string PhotoIcon;
    public string PhotoDescribe;
    public string AvenueDescribe;
    public string Panel;
}
