/*
 * Loads task reward pack rows from the exported XML into a dictionary keyed by ID and returns them
 * unchanged by ID or as a list.
 */
using System.Collections.Generic;
using System.Linq;

public class TaskRewardsPackCfg
{
	public int ID;
	public int Exp;
	public int CanExpDouble;
	public string Capital;
	public string Item;
}

public class TaskRewardsPackCfgLoader : ConfigLoaderBase
{
	Dictionary<int, TaskRewardsPackCfg> m_data = new Dictionary<int, TaskRewardsPackCfg>();

	protected override void OnLoad()
	{
        if (!ReadConfig<TaskRewardsPackCfg>("Exported/task_rewardspack_cfg.xml", OnReadRow, "config.bundle"))
			return;//end
	}

	void OnReadRow(TaskRewardsPackCfg row)
	{
		// A duplicate ID overwrites the earlier row rather than failing the load.
		m_data[row.ID] = row;
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

    public TaskRewardsPackCfg GetValue(int id)
	{
        TaskRewardsPackCfg data = null;
		// An unknown ID returns null, since data keeps its default when TryGetValue fails.
		if (!m_data.TryGetValue(id, out data))
		{
		}
		return data;
	}

	public List<TaskRewardsPackCfg> GenuisTypeData()
	{
        // Returns a new list, though its elements are the cached row objects.
        return m_data.Values.ToList();
	}
}
