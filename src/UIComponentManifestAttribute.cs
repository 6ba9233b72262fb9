using System;

/// <summary>
/// Marks the string field that holds a panel's or cell's manifest JSON (field name -> child path)
/// and names the manifest class it is read into.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class UIComponentManifestAttribute : Attribute
{
    public Type manifestType;

    public UIComponentManifestAttribute(Type manifestType)
    {
        this.manifestType = manifestType;
    }
}
