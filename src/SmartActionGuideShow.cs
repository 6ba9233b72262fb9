/*
 * Builds guide-display settings from XML and, when run for the main player, hands them to the
 * guide panel. The panel is used only once the panel named by the first path segment of the guide
 * object arguments is open. OnLoad parses one element into a GuideShowArgs entry. It records that
 * entry both in this action's own list and in the shared GuideManager.curGuideShowList. OnExecute
 * reads only the local list.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using XLua;


[Hotfix]
public class SmartActionGuideShow : SmartActionBase
{
    /// <summary>
    /// Grows by one entry per successful OnLoad call; OnExecute passes the whole list to the panel
    /// at once.
    /// </summary>
    List<GuideShowArgs> guideShowList = new List<GuideShowArgs>();

    public SmartActionGuideShow()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        GuideShowArgs data = new GuideShowArgs();
        // Any numeric attribute that is absent or does not parse falls back to 0 through the
        // second IntConvert argument.
        data.guideId = GameConvert.IntConvert(element.GetAttribute("guide_id"), 0);
        data.showType = GameConvert.IntConvert(element.GetAttribute("show_type"), 0);
        data.guideObjType = GameConvert.IntConvert(element.GetAttribute("guide_obj_type"), 0);
        data.guideObjArgs = element.GetAttribute("guide_obj_args");
        data.width = GameConvert.IntConvert(element.GetAttribute("width"), 0);
        data.height = GameConvert.IntConvert(element.GetAttribute("height"), 0);
        data.offsetRight = GameConvert.IntConvert(element.GetAttribute("offset_right"), 0);
        data.offsetUp = GameConvert.IntConvert(element.GetAttribute("offset_up"), 0);
        data.isRotate = GameConvert.IntConvert(element.GetAttribute("is_rotate"), 0);
        data.isNeedTween = GameConvert.IntConvert(element.GetAttribute("is_need_tween"), 0);
        data.isNeedSkip = GameConvert.IntConvert(element.GetAttribute("is_need_skip"), 0);
        data.content = element.GetAttribute("content");

        guideShowList.Add(data);
        // The same entry object is added to the shared GuideManager list, so both lists refer to
        // one instance.
        GuideManager.curGuideShowList.Add(data);

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        BaseEntity owner = args.Owner;
        if(null == owner)
        {
            return false;
        }

        if(!NetObjectUtil.IsMainPlayer(owner.NetObject))
        {
            return false;
        }

        // Stays empty when the list has no entries, so IsOpen is then asked about an empty name.
        string prefixName = string.Empty;
        for(int i = 0; i < guideShowList.Count; ++i)
        {
            GuideShowArgs data = guideShowList[i];
            // Split always returns at least one element, so the first entry decides the prefix and
            // the loop ends there; for "A/B/C" the prefix is "A".
            string[] segments = data.guideObjArgs.Split('/');
            if(segments.Length > 0)
            {
                prefixName = segments[0];
                break;
            }
        }

        // The guide is shown only over its target panel; if that panel is not open the action
        // fails.
        if(!PanelManager.IsOpen(prefixName))
        {
            return false;
        }

        GuidePanel panel = PanelManager.GetPanel<GuidePanel>("GuidePanel");
        if(null != panel)
        {
            panel.ShowGuide(guideShowList);
        }

        return true;
    }
}
