/*
 * Condition that becomes true once any panel from the comma-separated panel_name list is open,
 * either already open at entry or reported later by an open-panel event. OnLoad stores the list,
 * OnEntry checks the current panels and subscribes, the event handler sets the flag, OnExecute
 * returns it after the base check passes, and OnLevel clears the flag and unsubscribes.
 */
using UnityEngine;
using System.Xml;

/// <summary>
/// 条件：打开一个子面板
/// </summary>
[XLua.Hotfix]
public class SmartConditionOpenOneChildPanel : SmartConditionBase
{
    private bool isOpened = false;
    private string panelName = string.Empty;

    public SmartConditionOpenOneChildPanel()
	{
	}

	public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        panelName = element.GetAttribute("panel_name");
        return true;
    }

	public override void OnEntry(SmartArgs args)
	{
		base.OnEntry(args);
        GameEventManager.RegisterEvent(GameEventTypes.OpenPanelEvent, OnOpenPanelEvent);

        // The list is split again on each entry and each event; an empty attribute yields a single
        // empty name.
        string[] panels = panelName.Split(',');
        for(int i=0; i<panels.Length; i++)
        {
            bool isOpen = PanelManager.IsOpen(panels[i]);
            if(isOpen == true)
            {
                isOpened = true;
                return;
            }
        }
	}

    private void OnOpenPanelEvent(GameEventTypes eventType, params object[] args)
    {
        string openPanelName = GameConvert.StringConvert(args[0]);
        string[] panels = panelName.Split(',');
        for (int i = 0;i < panels.Length;i++)
        {
            if (openPanelName.Equals(panels[i]))
            {
                isOpened = true;
                return;
            }
        }
    }
    
	public override bool OnExecute(SmartArgs args)
	{
		if (!base.OnExecute(args))
        {
            return false;
        }

		return isOpened;
    }

	public override void OnLevel(SmartArgs args)
	{
		base.OnLevel(args);

        isOpened = false;
        GameEventManager.UnregisterEvent(GameEventTypes.OpenPanelEvent, OnOpenPanelEvent);
    }
}
