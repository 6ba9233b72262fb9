/*
 * Finds the first item in a list of inventory views that matches a configured item type or item
 * ID, then asks the server to use it by view ID and slot. Type matching wins when item_type is
 * positive, and ID matching is used only otherwise. When neither is configured, the action
 * succeeds without doing anything. Views are scanned in the order given in view_id, slots in
 * ascending order, and the first hit ends the search.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using XLua;


[Hotfix]
public class SmartActionUseItem : SmartActionBase
{
    int itemID;
    int itemType = -1;
    List<int> viewIDList = new List<int>();

    public SmartActionUseItem()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        itemID = GameConvert.IntConvert(element.GetAttribute("item_id"), -1);
        itemType = GameConvert.IntConvert(element.GetAttribute("item_type"), -1);
        // Each comma-separated piece becomes one view ID, and a piece that does not parse is
        // stored as 0; "1,3" gives [1, 3].
        string[] strSplit = element.GetAttribute("view_id").Split(',');
        for(int i = 0; i < strSplit.Length; ++i)
        {
            int viewID = GameConvert.IntConvert(strSplit[i], 0);
            viewIDList.Add(viewID);
        }

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        // With no views there is nothing to search, and this counts as success.
        if(viewIDList.Count <= 0)
        {
            return true;
        }

        // itemType takes precedence, so when both are set itemID is ignored.
        if(itemType > 0)
        {
            ItemMainCfgLoader configLoader = ConfigManager.Get<ItemMainCfgLoader>();
            for(int i = 0; i < viewIDList.Count; ++i)
            {
                // Views that cannot be found are skipped rather than failing the action.
                NetView netView = NetObjectManager.GetView((long)viewIDList[i]);
                if(null == netView)
                {
                    continue;
                }

                for(int j = 1; j <= netView.Capacity; ++j)
                {
                    NetObject netObject = netView.GetViewObject(j);
                    if(null == netObject)
                    {
                        continue;
                    }

                    // The type comes from the item config table by ConfigID, and objects with no
                    // config entry are skipped.
                    ItemMainCfg itemMain = configLoader.GetValue(netObject.ConfigID);
                    if(null == itemMain)
                    {
                        continue;
                    }

                    if(itemMain.Type != itemType)
                    {
                        continue;
                    }

                    // Only the first match is used.
                    UseItem(viewIDList[i], j);
                    return true;
                }
            }
        }
        else if(itemID > 0)
        {
            for(int i = 0; i < viewIDList.Count; ++i)
            {
                NetView netView = NetObjectManager.GetView((long)viewIDList[i]);
                if(null == netView)
                {
                    continue;
                }

                for(int j = 1; j <= netView.Capacity; ++j)
                {
                    NetObject netObject = netView.GetViewObject(j);
                    if(null == netObject)
                    {
                        continue;
                    }

                    if(netObject.ConfigID != itemID)
                    {
                        continue;
                    }

                    UseItem(viewIDList[i], j);
                    return true;
                }
            }
        }
        else
        {
            return true;
        }

        // Reached only when a search ran and found no matching item.
        return false;
    }

    /// <summary>
    /// The server receives the view ID and the slot index as scanned, starting at 1.
    /// </summary>
    void UseItem(int viewID, int index)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USEITEM, viewID, index);
    }
}
