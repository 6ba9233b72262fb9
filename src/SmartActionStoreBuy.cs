/*
 * Sends a store purchase request for a configured entry index and quantity, but only when both
 * values are usable.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartActionStoreBuy : SmartActionBase
{
    int index;
    int count;

    public SmartActionStoreBuy()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        // A missing index defaults to -1 and a missing count to 0, and either one makes OnExecute
        // fail without sending anything.
        index = GameConvert.IntConvert(element.GetAttribute("index"), -1);
        count = GameConvert.IntConvert(element.GetAttribute("count"), 0);

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        if(index < 0 || count <= 0)
        {
            return false;
        }

        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_STORE_BUY, index,
            count);

        return true;
    }
}
