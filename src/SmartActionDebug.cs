/*
 * Reads a message attribute from the action's XML element at load time and writes it to the Unity
 * log each time the action runs, but only when the base class's load or execute step succeeds
 * first.
 */
using UnityEngine;
using System.Xml;
using XLua;

[Hotfix (HotfixFlag.Stateless)]

public class SmartActionDebug : SmartActionBase
{
    /// <summary>
    /// Stays empty until OnLoad reaches the assignment below.
    /// </summary>
    string message = string.Empty;

    public SmartActionDebug()
        : base()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
            return false;

        message = GameConvert.StringConvert(element.GetAttribute("message"));

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
            return false;

        Debug.Log(message);

        return true;
    }
}
