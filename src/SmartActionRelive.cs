/*
 * Sends a relive request to the server carrying the relive type from the "relive_type" attribute,
 * which is 0 when absent. Running reports success whenever the base check passes.
 */
using UnityEngine;
using System.Xml;
using Pathfinding;
using XLua;


[Hotfix]
public class SmartActionRelive : SmartActionBase
{
    int reliveType;

    public SmartActionRelive()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        reliveType = GameConvert.IntConvert(element.GetAttribute("relive_type"), 0);
        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_RELIVE, reliveType);
        return true;
    }
}
