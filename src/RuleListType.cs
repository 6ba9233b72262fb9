/// <summary>
/// Which rule files ConfigManager.GetRuleList names: the per-scene ones or the shared ones.
/// </summary>
public enum RuleListType
{
    SCENE_RULE,
    OTHERS_RULE,
}
