/*
 * Becomes true once a ClosePanelEvent names the configured panel while the condition is active.
 * OnEntry subscribes, the handler latches isClose, and OnLevel resets the flag and unsubscribes. A
 * close that happens before OnEntry is not seen.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartConditionClosePanel : SmartConditionBase
{
    bool isClose = false;
    string panelName = string.Empty;

    public SmartConditionClosePanel()
    {
    }


    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        this.panelName = element.GetAttribute("panel_name");
        return true;
    }

    public override void OnEntry(SmartArgs args)
    {
        base.OnEntry(args);
        GameEventManager.RegisterEvent(GameEventTypes.ClosePanelEvent, OnClosePanelEvent);
    }

    void OnClosePanelEvent(GameEventTypes eventType, object[] args)
    {
        string panelName = GameConvert.StringConvert(args[0]);
        // The panel name comes from the first event argument and is compared case-sensitively with
        // string.Equals.
        if(!this.panelName.Equals(panelName))
        {
            return;
        }

        // Stays true until OnLevel resets it, even if the panel is opened again.
        this.isClose = true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        return this.isClose;
    }

    public override void OnLevel(SmartArgs args)
    {
        base.OnLevel(args);
        this.isClose = false;
        GameEventManager.UnregisterEvent(GameEventTypes.ClosePanelEvent, OnClosePanelEvent);
    }
}
