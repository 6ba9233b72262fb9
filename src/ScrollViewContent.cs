using UnityEngine;

/// <summary>
/// The content of a scroll view whose blocks change size: SortChild stacks the shown children top
/// to bottom, each under the one before, and makes the content as tall as they are together.
/// </summary>
public class ScrollViewContent : MonoBehaviour
{
    public float spacing;

    public void SortChild()
    {
        RectTransform content = transform as RectTransform;
        float y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            RectTransform child = transform.GetChild(i) as RectTransform;
            if (child == null || !child.gameObject.activeSelf)
            {
                continue;
            }
            child.anchoredPosition = new Vector2(child.anchoredPosition.x, -y);
            y += child.rect.height + spacing;
        }
        if (content != null)
        {
            content.sizeDelta = new Vector2(content.sizeDelta.x, y);
        }
    }
}
