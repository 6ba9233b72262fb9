/*
 * Calls StopSmart on the owner when the owner is a PlayerEntity. Any other owner type, or no
 * owner, makes the action fail without effect.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartActionStopSmart : SmartActionBase
{
    public SmartActionStopSmart()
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

        PlayerEntity player = (args.Owner as PlayerEntity);
        if(null == player)
        {
            return false;
        }

        player.StopSmart();
        return true;
    }
}
