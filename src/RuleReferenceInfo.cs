using System.Collections.Generic;

/// <summary>
/// A set of rule files in one bundle: Name picks the bundle ("rule/scene/{Name}.bundle" for a
/// scene's rules), RuleList holds the file names in it.
/// </summary>
public class RuleReferenceInfo
{
    public string Name;
    public List<string> RuleList = new List<string>();
}
