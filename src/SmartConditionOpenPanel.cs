/*
 * Condition that is met once the single panel named in panel_name is open, whether it is already
 * open at entry or an open-panel event names it later. While the condition is active the flag only
 * goes from false to true; OnLevel sets it back to false and removes the event subscription that
 * OnEntry registered.
 */
using UnityEngine;
using System.Xml;

/// <summary>
/// 条件：打开指定的面板
/// </summary>
[XLua.Hotfix]
public class SmartConditionOpenPanel : SmartConditionBase
{
    private bool isOpened = false;
	private string panelName = string.Empty;

    public SmartConditionOpenPanel()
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

		bool isOpen = PanelManager.IsOpen(panelName);
		if(isOpen == true)
        {
			isOpened = true;
        }
	}

    private void OnOpenPanelEvent(GameEventTypes eventType, params object[] args)
    {
		string openPanelName = GameConvert.StringConvert(args[0]);
		// Names must match exactly, so an open event for any other panel leaves the flag
		// unchanged.
		if (!panelName.Equals(openPanelName))
		{
			return;
		}

		isOpened = true;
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
