using System.Collections.Generic;
using System.Linq;

public class TaskDefineCfg
{
	public int ID;
	public int DefineType;
	public string Argments;
	public int ProcessHrefevent;
	public int IsProcessHrefevent;
	public int ProcessTransmitHrefevent;
}

public class TaskDefineCfgLoader : ConfigLoaderBase
{
	Dictionary<int, TaskDefineCfg> m_data = new Dictionary<int, TaskDefineCfg>();

	protected override void OnLoad()
	{
		if(!ReadConfig<TaskDefineCfg>("Exported/task_define_cfg.xml", OnReadRow, "config.bundle"))
			return;//end
	}

	void OnReadRow(TaskDefineCfg row)
	{
		m_data[row.ID] = row;
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	public TaskDefineCfg GetValue(int id)
	{
		TaskDefineCfg data = null;
		if (!m_data.TryGetValue(id, out data))
		{
			return null;
		}

		TaskMainCfg baseData = ConfigManager.Get<TaskMainCfgLoader>().GetValue(id);
		// Any Line other than 4 or 5 leaves the flag as loaded from the XML.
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
			// With 0 as the fallback, a player without a Level property counts as below 80 and
			// gets 0.
			if (level >= 80)
			{
				data.IsProcessHrefevent = 1;
			}
			else
			{
				data.IsProcessHrefevent = 0;
			}
		}
		return data;
	}

	public List<TaskDefineCfg> GenuisTypeData()
	{
		// ToList gives callers a new list, but the row objects in it are the same ones GetValue
		// mutates.
		return m_data.Values.ToList();
	}

    public bool HasPermission()
    {
        VipLimitRec limit = MonoBehaviourSingleton<VipInfo>.Instance.GetLimitRec(ActionType.VIP_TYPE_TASK_GUILD_AUTO);
        return limit.TotalCount > 0;
    }
}
