using System.Collections.Generic;
using System.Linq;

public class TaskCollectCfg
{
	public int ID;
	public string ItemID;
	public int ProcessHrefevent;
	public int IsProcessHrefevent;
	public int ProcessTransmitHrefevent;
}

public class TaskCollectCfgLoader : ConfigLoaderBase
{
	Dictionary<int, TaskCollectCfg> m_data = new Dictionary<int, TaskCollectCfg>();

	protected override void OnLoad()
	{
		if (!ReadConfig<TaskCollectCfg>("Exported/task_collect_cfg.xml", OnReadRow, "config.bundle"))
			return;//end
	}

	void OnReadRow(TaskCollectCfg row)
	{
		m_data[row.ID] = row;
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	public TaskCollectCfg GetValue(int id)
	{
		TaskCollectCfg data = null;
		if (!m_data.TryGetValue(id, out data))
		{
			return null;
		}

		// Relies on the main task config being loaded and holding an entry with this same ID.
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
			// 0 is the fallback when the property is absent; level 79 gives 0 and level 80 gives
			// 1.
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
		// The flag is written into the cached row itself, so every holder of this object sees the
		// latest value.
		return data;
	}

	public List<TaskCollectCfg> GenuisTypeData()
	{
		return m_data.Values.ToList();
	}

	public bool HasPermission()
	{
		VipLimitRec limit = MonoBehaviourSingleton<VipInfo>.Instance.GetLimitRec(ActionType.VIP_TYPE_TASK_GUILD_AUTO);
		return limit.TotalCount > 0;
	}
}
