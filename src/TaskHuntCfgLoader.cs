using System.Collections.Generic;
using System.Linq;

public class TaskHuntCfg
{
	public int ID;
	public string MonsterID;
	public int ProcessHrefevent;
	public int IsProcessHrefevent;
	public int ProcessTransmitHrefevent;
}

public class TaskHuntCfgLoader : ConfigLoaderBase
{
	Dictionary<int, TaskHuntCfg> m_data = new Dictionary<int, TaskHuntCfg>();

	protected override void OnLoad()
	{
		if (!ReadConfig<TaskHuntCfg>("Exported/task_hunt_cfg.xml", OnReadRow, "config.bundle"))
			return;//end
	}

	void OnReadRow(TaskHuntCfg row)
	{
		m_data[row.ID] = row;
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	public TaskHuntCfg GetValue(int id)
	{
		TaskHuntCfg data = null;
		if (!m_data.TryGetValue(id, out data))
		{
			return null;
		}

		// The main task row is fetched through ConfigManager, which also rewrites that row's own
		// accept and submit flags.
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
			int level = NetObjectManager.MainPlayer.GetProperty<int>("Level", 0);
			// For example, level 80 sets the flag to 1 and level 79 sets it to 0.
			if (level >= 80)
			{
				data.IsProcessHrefevent = 1;
			}
			else
			{
				data.IsProcessHrefevent = 0;
			}
		}
		// The change is made on the cached instance, so it persists until the next lookup rewrites
		// it or the data is unloaded.
		return data;
	}

	public List<TaskHuntCfg> GenuisTypeData()
	{
		return m_data.Values.ToList();
	}

	public bool HasPermission()
	{
		VipLimitRec limit = MonoBehaviourSingleton<VipInfo>.Instance.GetLimitRec(ActionType.VIP_TYPE_TASK_GUILD_AUTO);
		return limit.TotalCount > 0;
	}
}
