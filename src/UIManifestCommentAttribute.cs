using System;

/// <summary>
/// Describes a manifest field (what the bound object is on the panel).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class UIManifestCommentAttribute : Attribute
{
    public string Comment;

    public UIManifestCommentAttribute(string comment)
    {
        Comment = comment;
    }
}
