using UnityEngine;

/// <summary>
/// The guide's highlight (on the guide panel's background): PlayGuide lays it over the target
/// widget, at its place and size.
/// </summary>
public class UIGuideRect : MonoBehaviour
{
    public RectTransform target;

    public void PlayGuide(RectTransform rect)
    {
        target = rect;
        RectTransform self = GetComponent<RectTransform>();
        if (rect == null || self == null)
        {
            return;
        }
        self.position = rect.position;
        self.sizeDelta = rect.sizeDelta;
    }
}
