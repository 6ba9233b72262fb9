using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Text that takes clicks: a click on a link (&lt;a href=name&gt;) goes to onHrefClick with the
/// link's name, any other click to onClick. Glyphs are not laid out here, so a click hits a link
/// only when the whole text is that link.
/// </summary>
public class UGUIRichText : Text, IPointerClickHandler
{
    public Action<string> onHrefClick;
    public Action onClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        string href = WholeLink(text);
        if (href != null)
        {
            if (onHrefClick != null)
            {
                onHrefClick(href);
            }
        }
        else if (onClick != null)
        {
            onClick();
        }
    }

    /// <summary>The link's name if the text is just one link, else null.</summary>
    static string WholeLink(string value)
    {
        const string open = "<a href=";
        if (value == null || !value.StartsWith(open, StringComparison.Ordinal) || !value.EndsWith("</a>", StringComparison.Ordinal))
        {
            return null;
        }
        int end = value.IndexOf('>', open.Length);
        return end < 0 ? null : value.Substring(open.Length, end - open.Length).Trim('"');
    }
}
