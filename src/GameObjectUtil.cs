using UnityEngine;

/// <summary>
/// Helpers on game objects.
/// </summary>
public static class GameObjectUtil
{
    /// <summary>
    /// The object's component of type T, added when it has none.
    /// </summary>
    public static T SafeAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
