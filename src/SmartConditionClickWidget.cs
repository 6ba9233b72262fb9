/*
 * Becomes true once a ClickWidget event names the configured widget while the condition is active.
 * OnEntry subscribes, the handler latches isClicked, and OnLevel clears the flag and unsubscribes.
 * Clicks count only after OnEntry, and each new entry starts out unclicked.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartConditionClickWidget : SmartConditionBase
{
    bool isClicked = false;
    string widgetName = string.Empty;

    public SmartConditionClickWidget()
    {
    }


    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        this.widgetName = element.GetAttribute("widget_name");
        return true;
    }

    public override void OnEntry(SmartArgs args)
    {
        base.OnEntry(args);
        GameEventManager.RegisterEvent(GameEventTypes.ClickWidget, OnClickWidgetEvent);
    }

    void OnClickWidgetEvent(GameEventTypes eventType, object[] args)
    {
        // The first event argument is the clicked widget's name.
        string widgetName = GameConvert.StringConvert(args[0]);
        if(!widgetName.Equals(this.widgetName))
        {
            return;
        }

        // The flag stays set until OnLevel, and later clicks on other widgets do not clear it.
        this.isClicked = true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        return this.isClicked;
    }

    public override void OnLevel(SmartArgs args)
    {
        base.OnLevel(args);
        this.isClicked = false;
        GameEventManager.UnregisterEvent(GameEventTypes.ClickWidget, OnClickWidgetEvent);
    }
}
