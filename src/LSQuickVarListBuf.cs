using System.Collections.Generic;

/// <summary>
/// The values of a QuickVarList, boxed, in write order. Remove(index) takes one out by position
/// and moves the later ones down.
/// </summary>
public class LSQuickVarListBuf
{
    private readonly List<object> m_values = new List<object>();

    public int Count
    {
        get { return m_values.Count; }
    }

    public void Add(object value)
    {
        m_values.Add(value);
    }

    public object Get(int index)
    {
        return m_values[index];
    }

    public void Remove(int index)
    {
        m_values.RemoveAt(index);
    }

    public void Clear()
    {
        m_values.Clear();
    }
}
