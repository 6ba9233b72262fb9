using System.Collections.Generic;
using System.Linq;

public class TaskTalkCfg
{
	public int ID;
	public int TalkType;
	public int NPCID;
	public int NPCScene;
	public int ProcessHrefevent;
	public int IsProcessHrefevent;
	public int ProcessTransmitHrefevent;
	public string ProcessGiveItem;
	public string ProcessBackItem;
}

public class TaskTalkCfgLoader : ConfigLoaderBase
{
	Dictionary<int, TaskTalkCfg> m_data = new Dictionary<int, TaskTalkCfg>();

	protected override void OnLoad()
	{
		if (!ReadConfig<TaskTalkCfg>("Exported/task_talk_cfg.xml", OnReadRow, "config.bundle"))
			return;//end
	}

	void OnReadRow(TaskTalkCfg row)
	{
		m_data[row.ID] = row;
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	public TaskTalkCfg GetValue(int id)
	{
		TaskTalkCfg data = null;
		if (!m_data.TryGetValue(id, out data))
		{
			// Returning here also skips the main task lookup, so no flag is computed for unknown
			// IDs.
			return null;
		}

		TaskMainCfg baseData = ConfigManager.Get<TaskMainCfgLoader>().GetValue(id);
		if (baseData.Line == 4)
		{
			if (HasPermission())
			{
				data.IsProcessHrefevent = 1;
			}
			else
			{
				data.IsProcessHrefevent = 0;
			}
		}
		else if (baseData.Line == 5)
		{
			// A missing Level property counts as 0, so the flag becomes 0; level 80 or above makes
			// it 1.
			int level = NetObjectManager.MainPlayer.GetProperty<int>("Level", 0);
			if (level >= 80)
			{
				data.IsProcessHrefevent = 1;
			}
			else
			{
				data.IsProcessHrefevent = 0;
			}
		}
		// Writes go to the cached row, so repeated calls reflect the current VIP state and level.
		return data;
	}

	public List<TaskTalkCfg> GenuisTypeData()
	{
		return m_data.Values.ToList();
	}

	public bool HasPermission()
	{
		// Permission is granted when the automatic guild task limit record has a TotalCount
		// greater than zero.
		VipLimitRec limit = MonoBehaviourSingleton<VipInfo>.Instance.GetLimitRec(ActionType.VIP_TYPE_TASK_GUILD_AUTO);
		return limit.TotalCount > 0;
	}
}
