/*
 * Maps an XML tag to a Smart class by name. The tag is split on underscores, each part is
 * title-cased and appended to "Smart", and the type is created by reflection. For example,
 * node_sequence gives SmartNodeSequence.
 */
using System;
using System.Threading;
[XLua.Hotfix]
public class SmartUtils
{
    public SmartUtils()
    {
    }

    public static SmartBase GetSmartBase(string nodeName)
    {
        if (string.IsNullOrEmpty(nodeName))
        {
            return null;
        }

        string[] nodeNameList = nodeName.Split('_');
        string classTypeName = "Smart";
        for (int i = 0; i < nodeNameList.Length; ++i)
        {
            classTypeName += Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(nodeNameList[i]);
        }

        // An unknown name returns null, and SmartNodeBase skips such children.
        Type classType = Type.GetType(classTypeName);
        if (classType == null)
        {
            return null;
        }

        return Activator.CreateInstance(classType) as SmartBase;
    }
}
