/*
 * Panel whose Init only parses panelData into an empty manifest and logs it; its start, update,
 * register, unregister and destroy hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;
public class SystemChatPanelManifest
{
}

[Hotfix]
public class SystemChatPanel : UIBase {
	
	[UIComponentManifestAttribute (typeof(SystemChatPanelManifest))]
	public string panelData;
	
	SystemChatPanelManifest manifest;
	
	protected override void Init ()
	{
		manifest= ReadManifest<SystemChatPanelManifest>(panelData);

		Debug.Log(manifest);
	}

	protected override void OnStart (){}

	protected override void OnUpdate ()	{}
	
	protected override void Register ()	{}
	
	protected override void UnRegister ()	{}
	
	protected override void Destroy ()
	{}

}
