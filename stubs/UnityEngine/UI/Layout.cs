// Stand-in for UnityEngine.UI.ScrollRect, LayoutElement, ContentSizeFitter, RectMask2D, Mask,
// LayoutUtility and LayoutRebuilder (engine stand-in): stored values; nothing is laid out, so the
// rebuild calls do nothing and a preferred size is the LayoutElement's, else the rect's.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        /// <summary>1 is the top, 0 the bottom.</summary>
        public float verticalNormalizedPosition { get; set; } = 1f;
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth = -1f;
        public float preferredHeight = -1f;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public void SetLayoutVertical() { }
    }

    public class RectMask2D : UIBehaviour
    {
    }

    public static class LayoutUtility
    {
        public static float GetPreferredHeight(RectTransform rect)
        {
            LayoutElement e = rect == null ? null : rect.GetComponent<LayoutElement>();
            if (e != null && e.enabled && e.preferredHeight >= 0) return e.preferredHeight;
            return rect == null ? 0f : rect.rect.height;
        }

        public static float GetPreferredWidth(RectTransform rect)
        {
            LayoutElement e = rect == null ? null : rect.GetComponent<LayoutElement>();
            if (e != null && e.enabled && e.preferredWidth >= 0) return e.preferredWidth;
            return rect == null ? 0f : rect.rect.width;
        }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
