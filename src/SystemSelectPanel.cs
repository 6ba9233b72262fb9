/*
 * Container panel for system options: opening it also opens SystemSettingPanel on the normal
 * layer, and its close button closes both panels by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using XLua;
public class SystemSelectPanelManifest
{
	[UIManifestComment("关闭按钮")]
	public TriggerListener closeBtn;
}

[Hotfix]
public class SystemSelectPanel : UIBase {
	
	[UIComponentManifestAttribute (typeof(SystemSelectPanelManifest))]
	public string panelData;
	
	SystemSelectPanelManifest manifest;

	protected override void Init ()
	{
		manifest= ReadManifest<SystemSelectPanelManifest>(panelData);
		
		SetButton(manifest.closeBtn,EventTriggerType.PointerClick,OnClickCloseBtn,null);
		
	}
	
	protected override void OnStart ()
	{
		//默认打开系统设置界面
		PanelManager.OpenPanel<SystemSettingPanel>("SystemSettingPanel", UILAYER.NORMAL);
		
	}
	
	/// <summary>
	/// Returns a handler that passes the named panel and the toggle state it receives to
	/// PanelManager.TurnPanel.
	/// </summary>
	System.Action<bool> MakeTogglePanelCallback (string panelName)
	{
		return (bool selected) => {
			PanelManager.TurnPanel(panelName,selected);
		};
	}

	void OnClickCloseBtn(EventTriggerType eventType, GameObject go)
	{
		// Closes the settings panel that OnStart opened, together with this one.
		PanelManager.ClosePanel("SystemSettingPanel");
		PanelManager.ClosePanel("SystemSelectPanel");
	}


	protected override void Register ()	{}
	
	protected override void UnRegister ()	{}

	/// <summary>
	/// A null panelName throws.
	/// </summary>
	void OnFinish(object panelName)
	{
		PanelManager.ClosePanel(panelName.ToString());		
	}
}
