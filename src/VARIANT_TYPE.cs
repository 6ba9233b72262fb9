/// <summary>
/// Kind of the next LS tagged value, as RuleReader.GetNextType reports it.
/// </summary>
public enum VARIANT_TYPE
{
    VTYPE_UNKNOWN = 0,
    VTYPE_BOOL,
    VTYPE_INT,
    VTYPE_INT64,
    VTYPE_FLOAT,
    VTYPE_DOUBLE,
    VTYPE_OBJECT,
    VTYPE_STRING,
    VTYPE_USERDATA,
}
