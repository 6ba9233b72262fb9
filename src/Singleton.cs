/// <summary>
/// A plain (non-MonoBehaviour) object created once, on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static readonly object m_lock = new object();
    private static T m_instance;

    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (m_lock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new T();
                    }
                }
            }
            return m_instance;
        }
    }
}
