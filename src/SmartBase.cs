/*
 * Base of every Smart node and condition. OnLoad binds a node to its XML element and parent;
 * OnEntry, OnExecute and OnLevel are hooks that subclasses override. OnExecute returns whether the
 * node succeeded, and the base version always succeeds. The GetPropCompare helpers let an XML
 * operand be either a literal number or the name of a property on a NetObject.
 */
using System.Xml;
[XLua.Hotfix]
public class SmartBase
{
    protected SmartBase parentBase;

    public SmartBase()
    {
    }

    public SmartBase Parent
    {
        get
        {
            return parentBase;
        }
    }

    /// <summary>
    /// A null element fails the load and leaves the parent unset. Subclasses call this first and
    /// stop when it returns false.
    /// </summary>
    public virtual bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (element == null)
        {
            return false;
        }

        parentBase = parent;
        return true;
    }

    public virtual void OnEntry(SmartArgs args)
    {
    }

    public virtual bool OnExecute(SmartArgs args)
    {
        return true;
    }

    public virtual void OnLevel(SmartArgs args)
    {
    }

    /// <summary>
    /// Text that parses as a number is used as is; for example, "5" gives 5. Any other text, such
    /// as "Level", is read as a property key with a default of 0. The four helpers below follow the
    /// same rule for their types.
    /// </summary>
    protected long GetPropCompareLong(NetObject netObject, string propCompare)
    {
        long v = 0;
        if (long.TryParse(propCompare, out v))
        {
            return v;
        }

        return netObject.GetProperty<long>(propCompare, 0);
    }

    protected double GetPropCompareDouble(NetObject netObject, string propCompare)
    {
        double v = 0;
        if (double.TryParse(propCompare, out v))
        {
            return v;
        }

        return netObject.GetProperty<double>(propCompare, 0);
    }

    protected float GetPropCompareFloat(NetObject netObject, string propCompare)
    {
        float v = 0;
        if (float.TryParse(propCompare, out v))
        {
            return v;
        }

        return netObject.GetProperty<float>(propCompare, 0);
    }

    protected int GetPropCompareInt(NetObject netObject, string propCompare)
    {
        int v = 0;
        if (int.TryParse(propCompare, out v))
        {
            return v;
        }

        return netObject.GetProperty<int>(propCompare, 0);
    }

    protected byte GetPropCompareByte(NetObject netObject, string propCompare)
    {
        byte v = 0;
        if (byte.TryParse(propCompare, out v))
        {
            return v;
        }

        return netObject.GetProperty<byte>(propCompare, 0);
    }
}
