// Stand-in for UnityEngine.RectTransform (engine stand-in): stored layout values; anchoredPosition is the local x/y.
namespace UnityEngine
{
    public sealed partial class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>
        /// Unity measures anchoredPosition from the anchor reference point, so the anchors and the
        /// parent's size change it there; in this stub they play no part and it is always the local
        /// x and y.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }

        /// <summary>The rect in local space: sizeDelta plus the anchors' share of the parent's size (the screen at the top).</summary>
        public Rect rect
        {
            get
            {
                Vector2 parentSize = parent is RectTransform pr ? pr.rect.size : new Vector2(Screen.width, Screen.height);
                Vector2 a = anchorMax - anchorMin;
                Vector2 size = sizeDelta + new Vector2(a.x * parentSize.x, a.y * parentSize.y);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
