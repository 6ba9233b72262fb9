using UnityEngine;

/// <summary>
/// Helpers on transform hierarchies.
/// </summary>
public static class TransformUtil
{
    /// <summary>
    /// The first transform named name under root (root included), searched depth first; null when
    /// there is none.
    /// </summary>
    public static Transform Search(Transform root, string name)
    {
        if (root == null)
        {
            return null;
        }
        if (root.name == name)
        {
            return root;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            Transform found = Search(root.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Puts the transform at its parent's origin, unrotated and unscaled.
    /// </summary>
    public static void ResetPRS(Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Shows the first count children of root and hides the others.
    /// </summary>
    public static void SetChildActive(Transform root, int count)
    {
        SetChildActive(root, 0, count);
    }

    /// <summary>
    /// Shows count children of root from index start on and hides the others.
    /// </summary>
    public static void SetChildActive(Transform root, int start, int count)
    {
        if (root == null)
        {
            return;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            GameObject child = root.GetChild(i).gameObject;
            bool active = i >= start && i < start + count;
            if (child.activeSelf != active)
            {
                child.SetActive(active);
            }
        }
    }
}
