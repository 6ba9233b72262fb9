/*
 * Composite node. OnLoad creates one child per XML child through SmartUtils, keyed by tag name,
 * and OnEntry and OnLevel forward to every child in order. OnExecute only throttles: it adds frame
 * time to a timer stored in SmartArgs under a key unique to this node. It succeeds once the total
 * passes the interval and then resets the timer to zero. Subclasses run their children only after
 * this returns true.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
[XLua.Hotfix]
public class SmartNodeBase : SmartBase
{
    protected List<SmartBase> childSmartList;
    private float intervalTime;
    private string waitTimeKey = string.Empty;

    public SmartNodeBase()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        // The hash-based key keeps separate timers for nodes that share one SmartArgs. The key and
        // the list are set before the base load, so OnEntry and OnLevel find a list even after a
        // failed load.
        waitTimeKey = "waitTime" + GetHashCode().ToString();
        childSmartList = new List<SmartBase>();

        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        intervalTime = GameConvert.FloatConvert(element.GetAttribute("interval"));

        XmlNode node = element;
        if (node == null)
        {
            return false;
        }

        XmlNodeList nodeList = node.ChildNodes;
        // A node with no child nodes fails to load.
        if (nodeList == null || nodeList.Count <= 0)
        {
            return false;
        }

        for (int i = 0; i < nodeList.Count; ++i)
        {
            XmlNode child = nodeList[i];
            if (child is XmlComment)
            {
                continue;
            }

            string childNodeName = child.Name;
            SmartBase smart = SmartUtils.GetSmartBase(childNodeName);
            if (smart == null)
            {
                continue;
            }

            // Non-element children get null and fail the base load. Children whose load fails are
            // left out.
            if(!smart.OnLoad(this, child is XmlElement ? (XmlElement)child : null))
            {
                continue;
            }

            childSmartList.Add(smart);
        }

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        float waitTime = args.GetArg<float>(waitTimeKey, 0);
        waitTime += Time.deltaTime;

        // Example: with interval 0.5 at 30 frames per second, the node fails for about 15 frames
        // and succeeds on the first frame the total exceeds 0.5. With interval 0, any frame with a
        // positive deltaTime passes.
        if (waitTime <= intervalTime)
        {
            args.SetArg(waitTimeKey, waitTime);
            return false;
        }

        waitTime = 0;
        args.SetArg(waitTimeKey, waitTime);

        if (!base.OnExecute(args))
        {
            return false;
        }

        return true;
    }

    public override void OnEntry(SmartArgs args)
    {
        base.OnEntry(args);

        for (int i = 0; i < childSmartList.Count; ++i)
        {
            SmartBase smart = childSmartList[i];
            smart.OnEntry(args);
        }
    }

    public override void OnLevel(SmartArgs args)
    {
        base.OnLevel(args);

        for (int i = 0; i < childSmartList.Count; ++i)
        {
            SmartBase smart = childSmartList[i];
            smart.OnLevel(args);
        }
    }
}
