/*
 * List cell for activity push settings: Init parses panelData into name, period, time and slider
 * controls, which the push panel reads through cellmanifest when filling a row.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;
public class SystemPushActivityCellManifest
{
	[UIManifestComment("name")]
	public Text name;	
	[UIManifestComment("period")]
	public Text period;
	[UIManifestComment("time")]
	public Text time;
	[UIManifestComment("Slider")]
	public Slider slider;
}

[Hotfix]
public class SystemPushActivityCell : LoopViewPoolCell
{
	[UIComponentManifestAttribute (typeof(SystemPushActivityCellManifest))]
	public string panelData;
	SystemPushActivityCellManifest m_manifest;
	
	
	public override void Init()
	{
		m_manifest = ReadManifest<SystemPushActivityCellManifest> (panelData);
	}
	
	/// <summary>
	/// Null until Init has run.
	/// </summary>
	public SystemPushActivityCellManifest cellmanifest
	{
		get{return m_manifest;}
	}
	
	public override void Reset()
	{
		base.Reset();
	}
}
