/// <summary>
/// Empty class with no members, holding no state or behavior.
/// </summary>
public class NewActivityDefine
{
}
