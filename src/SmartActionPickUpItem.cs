/*
 * Looks for a dropped item within a radius of the owner and starts auto-moving to its position,
 * reporting true only when one was found.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartActionPickUpItem : SmartActionBase
{
    float radius;

    public SmartActionPickUpItem()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        // The radius is parsed as an integer; a zero, negative or missing value becomes 5.
        radius = GameConvert.IntConvert(element.GetAttribute("radius"), 0);

        if(radius <= 0)
        {
            radius = 5;
        }
        
        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        DropItemManager.DroppedItem droppedItem = DropItemManager.Instance.FindNearbyDropItem(args.Owner, radius);
        if(null != droppedItem)
        {
            args.Owner.StartAutoMove(droppedItem.position);
        }

        return (null != droppedItem); 
    }
}
