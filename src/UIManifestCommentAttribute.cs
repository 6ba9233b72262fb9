using System;

/// <summary>
/// Describes a manifest field (what the widget it receives is for).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class UIManifestCommentAttribute : Attribute
{
    public string comment;

    public UIManifestCommentAttribute(string comment)
    {
        this.comment = comment;
    }
}
