/*
 * List cell for offline push settings: Init parses panelData into name and slider controls,
 * exposed through cellmanifest for the push panel to fill; Reset only defers to the base cell.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;
public class SystemPushOfflineCellManifest
{
	[UIManifestComment("name")]
	public Text name;	
	[UIManifestComment("Slider")]
	public Slider slider;
}

[Hotfix]
public class SystemPushOfflineCell : LoopViewPoolCell
{
	[UIComponentManifestAttribute (typeof(SystemPushOfflineCellManifest))]
	public string panelData;
	SystemPushOfflineCellManifest m_manifest;

	public override void Init()
	{
		m_manifest = ReadManifest<SystemPushOfflineCellManifest> (panelData);
	}
	
	public SystemPushOfflineCellManifest cellmanifest
	{
		get{return m_manifest;}
	}
	
	public override void Reset()
	{
		base.Reset();
	}
}
