/*
 * Collects the slots in the equipment bag that hold low-value items and sends their slot numbers
 * to the server in one auto-sell message. A tool item qualifies when its type is Supply or Prop
 * and its colour is at most White. Equipment qualifies when its colour is exactly White or Green.
 * Items with any other script are never listed. The message is sent even when no slot qualifies,
 * carrying an empty array.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using XLua;


[Hotfix]
public class SmartActionSell : SmartActionBase
{
    public SmartActionSell()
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

        NetView netView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG);
        ArrayList objList = new ArrayList();
        // Slots run 1..Capacity.
        for(int i = 1; i <= netView.Capacity; ++i)
        {
            NetObject netObj = netView.GetViewObject(i);
            if(null == netObj)
            {
                continue;
            }

            // The item category comes from the config defaults looked up by ConfigID, not from the
            // live object.
            string script = GameConvert.StringConvert(EntityDefaultPropManager.GetDefaultProperty(netObj.ConfigID, "Script"));
            if(script == "ToolItem")
            {
                int type = GameConvert.IntConvert(EntityDefaultPropManager.GetDefaultProperty(netObj.ConfigID, "Type"), 0);
                if(type == (int)ItemDefine.ItemType.Supply || type == (int)ItemDefine.ItemType.Prop)
                {
                    int color = GameConvert.IntConvert(EntityDefaultPropManager.GetDefaultProperty(netObj.ConfigID, "Color"), 0);
                    // The comparison uses the enum's integer value, so any colour value at or
                    // below White counts.
                    if(color <= (int)ItemDefine.ItemColor.White)
                    {
                        // The slot number, not the object, is what the server receives.
                        objList.Add(i);
                    }
                }
            }
            else if(script == "Equipment")
            {
                int color = GameConvert.IntConvert(EntityDefaultPropManager.GetDefaultProperty(netObj.ConfigID, "Color"), 0);
                if(color == (int)ItemDefine.ItemColor.White || color == (int)ItemDefine.ItemColor.Green)
                {
                    objList.Add(i);
                }
            }
        }

        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_AUTO_SELL, objList.ToArray());
        return true;
    }
}
