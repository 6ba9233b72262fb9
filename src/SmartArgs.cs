/*
 * String-keyed table of boxed values plus the owning entity, shared by the Smart nodes during a
 * run. SmartNodeBase keeps its per-node wait timer here.
 */
using System.Collections.Generic;
[XLua.Hotfix]
public class SmartArgs
{
    private Dictionary<string, object> argsTable = new Dictionary<string, object>();

    public SmartArgs()
    {
    }

    public BaseEntity Owner
    {
        get;
        set;
    }

    public void SetArg(string key, object val)
    {
        argsTable[key] = val;
    }

    public T GetArg<T>(string key, T defaultVal = default(T))
    {
        object obj = null;
        if (!argsTable.TryGetValue(key, out obj))
        {
            return defaultVal;
        }

        // The cast throws when the stored type differs. For example, a stored int read as float
        // throws.
        return (T)obj;
    }

    public void ClearArgs()
    {
        argsTable.Clear();
    }
}
