/*
 * Opens the guide panel on the normal UI layer whenever the action runs. Loading reads no
 * attributes, and success depends only on the base checks.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartActionOpenGuide : SmartActionBase
{
    public SmartActionOpenGuide()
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

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }
        PanelManager.OpenPanel<GuidePanel>("GuidePanel", UILAYER.NORMAL);
        return true;
    }
}
