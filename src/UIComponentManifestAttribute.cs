using System;

/// <summary>
/// Marks the string field that holds a component's JSON manifest and names the manifest class the
/// JSON is read into.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class UIComponentManifestAttribute : Attribute
{
    public Type ManifestType;

    public UIComponentManifestAttribute(Type manifestType)
    {
        ManifestType = manifestType;
    }
}
