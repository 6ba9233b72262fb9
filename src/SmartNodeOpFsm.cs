using System;
using System.Xml;
/// <summary>
/// State machine in which only the current child state is executed per tick.
/// </summary>
[XLua.Hotfix]
public class SmartNodeOpFsm : SmartNodeBase
{
    private SmartBase currentActiviChild;

    public SmartNodeOpFsm()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        return true;
    }

    public override void OnEntry(SmartArgs args)
    {
        base.OnEntry(args);

        // Entering always starts at the first child. With no children, ChangeFSM leaves the state
        // unchanged. A state from an earlier run was left with the node, it gets no second OnLevel.
        currentActiviChild = null;
        ChangeFSM(0, args);
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        if (currentActiviChild != null)
        {
            // The state's own result is ignored, so the node succeeds whenever the interval
            // passes.
            currentActiviChild.OnExecute(args);
        }

        return true;
    }

    /// <summary>
    /// Out-of-range indices keep the current state. The outgoing state receives OnLevel, but the
    /// incoming one gets no OnEntry here.
    /// </summary>
    public void ChangeFSM(int index, SmartArgs args = null)
    {
        if (childSmartList == null || index < 0 || childSmartList.Count <= index)
        {
            return;
        }

        if (currentActiviChild != null)
        {
            currentActiviChild.OnLevel(args);
        }

        currentActiviChild = childSmartList[index];
    }
}
