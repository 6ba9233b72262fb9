using System.Collections.Generic;

/// <summary>
/// Reuses objects: Fetch takes a kept one or makes a new one, Put resets it and keeps it while
/// fewer than the capacity are kept. Not locked; callers on several threads lock it themselves.
/// </summary>
public class ObjectPool<T> where T : IPoolableObject, new()
{
    private readonly Stack<T> m_items;
    private readonly int m_capacity;

    public ObjectPool(int capacity)
    {
        m_capacity = capacity;
        m_items = new Stack<T>(capacity);
    }

    public T Fetch()
    {
        if (m_items.Count > 0)
        {
            return m_items.Pop();
        }
        return new T();
    }

    public void Put(T item)
    {
        if (item == null)
        {
            return;
        }
        item.Reset();
        if (m_items.Count < m_capacity)
        {
            m_items.Push(item);
        }
    }
}
