/// <summary>
/// guide_finish_condition_cfg.xml row: what finishes a guide step (ID is the player's GuideID):
/// clicking the widget at the path ClickWidgetName.
/// </summary>
public class ConditionCfg
{
    public int ID;
    public string ClickWidgetName;
}
