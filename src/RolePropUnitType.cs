/// <summary>
/// How a role property's value is shown (RolePropCfg.IsPercent): a plain value or a fraction shown
/// as a percentage.
/// </summary>
public enum RolePropUnitType
{
    PROP_UNIT_TYPE_VALUE = 0,
    PROP_UNIT_TYPE_ALPHA = 1,
}
