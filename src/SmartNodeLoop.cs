/*
 * Composite that, once its interval passes, runs every child loop_number times within the same
 * call and ignores the children's results.
 */
using System.Xml;
[XLua.Hotfix]
public class SmartNodeLoop : SmartNodeBase
{
    private int loop_number;

    public SmartNodeLoop()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        loop_number = GameConvert.IntConvert(element.GetAttribute("loop_number"));
        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        // A missing, zero or negative loop_number fails the node without running any child.
        if (loop_number <= 0)
        {
            return false;
        }

        //循环子节点
        for (int i = 0; i < loop_number; ++i)
        {
            for (int j = 0; j < childSmartList.Count; ++j)
            {
                SmartBase smart = childSmartList[j];
                smart.OnExecute(args);
            }
        }

        return true;
    }     
}
