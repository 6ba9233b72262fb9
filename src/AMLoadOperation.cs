using System.Collections;

/// <summary>
/// A load through AssetBundleManager. A coroutine may yield it: it waits until IsDone. The
/// bundle it opened stays loaded until UnloadAssetBundle; a second call does nothing.
/// </summary>
public abstract class AMLoadOperation : IEnumerator
{
    protected string m_bundlePath;
    private bool m_unloaded;

    protected AMLoadOperation(string bundlePath)
    {
        m_bundlePath = bundlePath;
    }

    public abstract bool IsDone();

    public void UnloadAssetBundle()
    {
        if (m_unloaded || m_bundlePath == null)
        {
            return;
        }
        m_unloaded = true;
        AssetBundleManager.UnloadAssetBundle(m_bundlePath);
    }

    public object Current
    {
        get { return null; }
    }

    public bool MoveNext()
    {
        return !IsDone();
    }

    public void Reset()
    {
    }
}
