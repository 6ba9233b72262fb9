using UnityEngine;

/// <summary>
/// Comparisons on Vector3 that tolerate float rounding.
/// </summary>
public static class Vector3Extensions
{
    /// <summary>
    /// True when every component of a and b is equal within Mathf.Approximately.
    /// </summary>
    public static bool Approximately(this Vector3 a, Vector3 b)
    {
        return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
    }
}
