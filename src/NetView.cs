/*
 * Holds network objects in a fixed number of slots numbered 1 to capacity, and is itself a
 * NetObject. container holds objects by slot, and positionMap maps each object back to its slot.
 * Add, remove and move keep both in step and notify the registered view-change callbacks.
 * configCounting keeps a running total of the "Amount" property per ConfigID. It is updated on add
 * and remove, and through a property-change subscription held while an object sits in a slot.
 */
using System.Collections.Generic;
using RenteRen;

public class NetView : NetObject
{
    int capacity;
    NetObject[] container;

    /// <summary>
    /// Reverse lookup of container; its entry count is the number of occupied slots.
    /// </summary>
    Dictionary<NetObject, int> positionMap = new Dictionary<NetObject, int>();

    List<NetViewChangeCallback> viewChangeCallbacks;

    /// <summary>
    /// 由于虚对象的同ConfigID对象的数量不能少于0，所以这个列表不用释放了
    /// </summary>
    Dictionary<int, int> configCounting = new Dictionary<int, int>();

    public NetView(long viewID, int capacity)
        : base(viewID)
    {
        // One extra element lets slot numbers index the array directly; element 0 is never filled.
        container = new NetObject[capacity + 1];
        this.capacity = capacity;
    }

    public int Capacity
    {
        get { return capacity; }
    }

    public NetObject GetViewObject(int index)
    {
        // 页号是从1开始的
        if (index < 1 || index > capacity)
        {
            return null;
        }
        return container[index];
    }

    /// <summary>
    /// Out-of-range slots are ignored. An occupied slot is emptied first, so listeners see a Remove
    /// before the Add.
    /// </summary>
    public void AddViewObject(int index, NetObject viewObj)
    {
        if (index < 1 || index > capacity)
        {
            return;
        }

        if (container[index] != null)
        {
            RemoveViewObject(index);
        }

        viewObj.RegisterPropertyChange(OnNetObjectPropChangeCallback);
        
        container[index] = viewObj;
        positionMap[viewObj] = index;

        int count = 0;
        configCounting.TryGetValue(viewObj.ConfigID, out count);
        // Objects without an "Amount" property count as 1. For example, adding two objects of the
        // same ConfigID, one with Amount 3 and one with no Amount, gives a count of 4.
        int amount = viewObj.GetProperty<int>("Amount", 1);
        configCounting[viewObj.ConfigID] = count + amount;

        if (viewChangeCallbacks != null)
        {
            for (int i = 0; i < viewChangeCallbacks.Count; ++i)
            {
                viewChangeCallbacks[i](this, NetViewChangeTypes.Add, index, -1, viewObj);
            }
        }
    }

    public int ChildCount
    {
        get { return positionMap.Count; }
    }

    /// <summary>
    /// Keeps configCounting in step when a held object's Amount changes. For example, a change from
    /// 3 to 5 adds 2.
    /// </summary>
    void OnNetObjectPropChangeCallback(NetObject netObj, string propName, object oldVal, object newVal)
    {
        if (propName == "Amount")
        {
            int count = 0;
            int delta = (int)newVal - (int)oldVal;
            configCounting.TryGetValue(netObj.ConfigID, out count);
            configCounting[netObj.ConfigID] = count + delta;
        }
    }

    public void RemoveViewObject(int index)
    {
        NetObject viewObj = container[index];
        if (viewObj == null)
        {
            return;
        }

        // Unsubscribing stops this view from reacting to the removed object's later Amount
        // changes.
        viewObj.UnregisterPropertyChange(OnNetObjectPropChangeCallback);
        container[index] = null;
        positionMap.Remove(viewObj);

        int count = 0;
        if (configCounting.TryGetValue(viewObj.ConfigID, out count))
        {
            int amount = viewObj.GetProperty<int>("Amount", 1);
            // Clamped so the count never drops below zero.
            configCounting[viewObj.ConfigID] = UnityEngine.Mathf.Max(0, count - amount);
        }

        if (viewChangeCallbacks != null)
        {
            for (int i = 0; i < viewChangeCallbacks.Count; ++i)
            {
                viewChangeCallbacks[i](this, NetViewChangeTypes.Remove, index, -1, viewObj);
            }
        }
    }

    public void MoveViewObject(int from, int to)
    {
        if (from == to)
        { 
            // 起点和终点相同，不进行改变
            return;
        }
        if (from < 1 || from > capacity)
        {
            return;
        }
        if (to < 1 || to > capacity)
        {
            return;
        }

        // Swaps the two slots, so moving onto an occupied slot exchanges the objects. Move
        // callbacks receive both slot numbers and a null object.
        NetObject tmp = container[to];
        container[to] = container[from];
        container[from] = tmp;

        if (container[to] != null)
        {
            positionMap[container[to]] = to;
        }
        if (container[from] != null)
        {
            positionMap[container[from]] = from;
        }

        if (viewChangeCallbacks != null)
        {
            for (int i = 0; i < viewChangeCallbacks.Count; ++i)
            {
                viewChangeCallbacks[i](this, NetViewChangeTypes.Move, from, to, null);
            }
        }
    }

    public void RegisterViewChange(NetViewChangeCallback callback)
    {
        if (viewChangeCallbacks == null)
        {
            viewChangeCallbacks = new List<NetViewChangeCallback>(5);
        }
        viewChangeCallbacks.Add(callback);
    }
    public void UnregisterViewChange(NetViewChangeCallback callback)
    {
        if (viewChangeCallbacks == null)
        {
            return;
        }
        viewChangeCallbacks.Remove(callback);
    }

    public int IndexOf(NetObject viewObj)
    {
        int index;
        if (positionMap.TryGetValue(viewObj, out index))
        {
            return index;
        }
        return -1;
    }

    public int CountViewObjectConfigID(int configId)
    {
        // Returns 0 for a ConfigID that was never added.
        int count = 0;
        configCounting.TryGetValue(configId, out count);
        return count;
    }

    /// <summary>
    /// Visits every slot from 1 to capacity and passes null for empty ones. The callback returns
    /// false to stop.
    /// </summary>
    public void EnumerateAll(NetViewEnumCallback enumCallback)
    {
        for (int i = 1; i < container.Length; i++)
        {
            NetObject viewObj = container[i];
            if (!enumCallback(i, viewObj))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Visits only occupied slots, in dictionary enumeration order rather than slot order.
    /// </summary>
    public void EnumerateOcuppied(NetViewEnumCallback enumCallback)
    {
        foreach (var pair in positionMap)
        {
            // 值即为在容器中的位置下标
            int index = pair.Value;
            if (!enumCallback(index, container[index]))
            {
                break;
            }
        }
    }
}
