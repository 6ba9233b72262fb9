/*
 * Push notification settings panel. Init fills two recycling list views from the activity and
 * offline push configs, loading each row's slider from a player record. It also loads the
 * do-not-disturb switch and times from player properties. Each shown cell's RectTransform is
 * mapped to the config it displays. On Destroy the panel reads the controls back and sends three
 * messages: the do-not-disturb settings, then flat ID/value lists for the activity rows and for
 * the offline rows.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using XLua;
public class SystemPushPanelManifest
{
	[UIManifestComment ("活动推送view")]
	public LoopVerticalScrollView m_activityView;	
	[UIManifestComment ("挂机推送view")]
	public LoopVerticalScrollView m_offlineView;
	[UIManifestComment ("免打扰开关")]
	public Slider botherButton;
	[UIManifestComment ("免打扰开始时间：时")]
	public InputField botherBeginHorse;
	[UIManifestComment ("免打扰开始时间：分")]
	public InputField botherBeginMin;
	[UIManifestComment ("免打扰结束时间：时")]
	public InputField botherEndHorse;
	[UIManifestComment ("免打扰结束时间：分")]
	public InputField botherEndMin;
}

[Hotfix]
public class SystemPushPanel : UIBase {
	
	[UIComponentManifestAttribute (typeof(SystemPushPanelManifest))]
	public string panelData;
	
	SystemPushPanelManifest manifest;
	
	/// <summary>
	/// Keyed by cell, so a recycled cell overwrites its entry with the config it now shows. Destroy
	/// therefore sends one pair per cell instance, and only rows that were shown are included.
	/// </summary>
	Dictionary<RectTransform,ActivityPushCfg> activityDic = new Dictionary<RectTransform, ActivityPushCfg>();
	
	Dictionary<RectTransform,OfflineCfg> offlineDic = new Dictionary<RectTransform, OfflineCfg>();
	
	protected override void Init ()
	{	
		
		manifest= ReadManifest<SystemPushPanelManifest>(panelData);

		activityDic.Clear();
		manifest.m_activityView.totalCount = 0;
		manifest.m_activityView.ItemShowHandler = OnActivityItemShowHandle;
		manifest.m_activityView.Resume(ConfigManager.Get<ActivityPushCfgLoader>().GetActivityCfgCount() - 1);
		
		offlineDic.Clear();
		manifest.m_offlineView.totalCount = 0;
		manifest.m_offlineView.ItemShowHandler = OnOfflineItemShowHandle;
		manifest.m_offlineView.Resume(ConfigManager.Get<OfflinePushCfgLoader>().GetActivityCfgCount() - 1);
		
		SetSlider(manifest.botherButton,NetObjectManager.MainPlayer.GetProperty<int>("OpenBother",0));
		
		SetBotherTime(manifest.botherBeginHorse,manifest.botherBeginMin,NetObjectManager.MainPlayer.GetProperty<int>("BotherBegin",0));
		SetBotherTime(manifest.botherEndHorse,manifest.botherEndMin,NetObjectManager.MainPlayer.GetProperty<int>("BotherEnd",0));
	}
	
	void OnOfflineItemShowHandle(LoopViewPoolCell cell, int index)
	{
		var offlineCell = cell as SystemPushOfflineCell;
		// List index 0 maps to config key 1; a missing key leaves the cell untouched and out of
		// offlineDic.
		var cfg = ConfigManager.Get<OfflinePushCfgLoader>().GetActivityCfgByKey(index + 1);
		if(cfg == null) return;
		
		offlineDic[cell.cacheRectTransform] = cfg;
		SetText(offlineCell.cellmanifest.name,cfg.OfflineName);
		SetSlider(offlineCell.cellmanifest.slider,GetRecordValue("offline_push_rec",index + 1));
	}
	
	void OnActivityItemShowHandle(LoopViewPoolCell cell, int index)
	{
		var activityCell = cell as SystemPushActivityCell;
		var cfg = ConfigManager.Get<ActivityPushCfgLoader>().GetActivityCfgByKey(index + 1);
		if(cfg == null) return;
		
		activityDic[cell.cacheRectTransform] = cfg;
		SetText(activityCell.cellmanifest.name,cfg.ActivityName);
		SetText(activityCell.cellmanifest.period,cfg.ActivityDateDes);
		SetText(activityCell.cellmanifest.time,cfg.ActivityTimeDes);
		SetSlider(activityCell.cellmanifest.slider,GetRecordValue("activity_push_rec",index + 1));
	}
	
	/// <summary>
	/// Scans the rows of the named player record for one whose column 0 equals index and returns
	/// its column 1, or 0 when no row matches; each GetRecordRow call refills the same list.
	/// </summary>
	int GetRecordValue(string recordName,int index)
	{
		List<object> list = new List<object>();
		int length = NetObjectManager.MainPlayer.GetRecordRowNum(recordName);
		for(int i = 0;i < length;i++)
		{
			if(NetObjectManager.MainPlayer.GetRecordRow(recordName,i,ref list)
			   && GameConvert.IntConvert(list[0]) == index)
			{
				return GameConvert.IntConvert(list[1]);
			}
		}
		return 0;
	}
	
	/// <summary>
	/// With time 27000, h = 7 and (27000 - 25200) / 60 = 30, shown as "07" and "30"; leftover
	/// seconds below a minute are dropped.
	/// </summary>
	void SetBotherTime(InputField hour,InputField min,int time)
	{
		int h = time / 3600;
		hour.text = h.ToString("00");
		min.text = ((time - h * 3600) / 60).ToString("00");
	}
	
	protected override void OnStart ()
	{
		
	}


	protected override void OnUpdate ()	{}
	
	protected override void Register ()	{}
	
	protected override void UnRegister ()	{}
	
	protected override void Destroy ()
	{
		int botherButton = (int)manifest.botherButton.value;
		
		// Inverse of SetBotherTime: "07" and "30" become 7 * 3600 + 30 * 60 = 27000.
		int begin = GameConvert.IntConvert(manifest.botherBeginHorse.text) * 3600 + GameConvert.IntConvert(manifest.botherBeginMin.text) * 60;
		int end = GameConvert.IntConvert(manifest.botherEndHorse.text) * 3600 + GameConvert.IntConvert(manifest.botherEndMin.text) * 60;
		NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_BOTHER_PUSH,new object[]{botherButton,begin,end});
		
		List<object> list = new List<object>();
		// Builds a flat list of alternating config ID and slider value, so two cells give [id1,
		// v1, id2, v2]. Each cell needs a child named "Slider" with a Slider component.
		foreach(RectTransform key in activityDic.Keys)
		{
			Slider slider = key.transform.FindChild("Slider").GetComponent<Slider>();
			ActivityPushCfg cfg = activityDic[key];
			list.Add(cfg.ID);
			list.Add((int)slider.value);
		}
		NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_ACTIVITY_PUSH,list.ToArray());
		
		// The list is reused for the offline pairs once the activity message has been sent.
		list.Clear();
		foreach(RectTransform key in offlineDic.Keys)
		{
			Slider slider = key.transform.FindChild("Slider").GetComponent<Slider>();
			OfflineCfg cfg = offlineDic[key];
			list.Add(cfg.ID);
			list.Add((int)slider.value);
		}
		NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_OFFLINE_PUSH,list.ToArray());



	}



}
