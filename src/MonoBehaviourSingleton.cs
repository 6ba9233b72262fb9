using UnityEngine;

/// <summary>
/// A MonoBehaviour that lives once, on its own GameObject named after T that survives scene loads.
/// Instance is null until CreateInstance has run (and again after the object is destroyed).
/// </summary>
public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
{
    private static T m_instance;

    public static T Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Creates the instance once; a later call while it exists does nothing.
    /// </summary>
    public static void CreateInstance()
    {
        if (m_instance != null)
        {
            return;
        }
        GameObject go = new GameObject(typeof(T).Name);
        DontDestroyOnLoad(go);
        m_instance = go.AddComponent<T>();
        m_instance.OnCreateInstance();
    }

    protected virtual void OnCreateInstance()
    {
    }

    protected virtual void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }
}
