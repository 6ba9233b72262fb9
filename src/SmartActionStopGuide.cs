/*
 * Ends the guide that GuideManager is currently running each time the action runs. It reads no
 * attributes and succeeds once the base checks pass.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartActionStopGuide : SmartActionBase
{
    public SmartActionStopGuide()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
         if(!base.OnExecute(args))
         {
            return false;
         }

        GuideManager.StopCurrentGuide();

        return true;
    }
}
