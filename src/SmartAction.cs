/*
 * Leaf action nodes for smart scripts that are loaded from XML elements. SmartActionChangeFsm
 * reads a target state machine index when loaded. Each time it executes, it walks up its parents
 * to the nearest SmartNodeOpFsm and asks it to switch to that index. SmartActionClearBehaviour
 * clears the current buffered behaviour. Both act only when the base OnExecute succeeds.
 */
using System.Xml;
using UnityEngine;
using XLua;

/// <summary>
/// 动作节点
/// </summary>
[Hotfix]
public class SmartActionBase : SmartBase
{
}

/// <summary>
/// Change状态机
/// </summary>
[Hotfix]
public class SmartActionChangeFsm : SmartActionBase
{
    // 第几个状态机
    private int index = -1;

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        // Negative values are raised to 1; any other value, including 0, is kept as read.
        index = GameConvert.IntConvert(element.GetAttribute("index"), 0);

        if (index < 0)
        {
            index = 1;// 多状态下，永远从1开始
        }

        return true;
    }

    // 每帧调用
    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        SmartBase parentBase = this.parentBase;
        // Only the nearest SmartNodeOpFsm ancestor is changed; when there is none, the action does
        // nothing and still returns true.
        while (parentBase != null)
        {
            if (parentBase is SmartNodeOpFsm)
            {
                (parentBase as SmartNodeOpFsm).ChangeFSM(index, args);
                break;
            }

            parentBase = parentBase.Parent;
        }

        return true;
    }
}

// 清除本帧里的行为
[Hotfix]
public class SmartActionClearBehaviour : SmartActionBase
{
    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        return true;
    }

    // 每帧调用
    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }
        MonoBehaviourSingleton<BehaviorBufferManager>.Instance.ClearCurrentBehavior();
        return true;
    }
}
