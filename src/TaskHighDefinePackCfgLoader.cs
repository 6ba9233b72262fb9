/*
 * Keeps high-define-pack task rows from the exported XML in a dictionary keyed by ID, filled
 * during load and emptied on unload.
 */
using System.Collections.Generic;
using System.Linq;

public class TaskHighDefinePackCfg
{
	public int ID;
	public int DefineType;
	public int CirculatoryType;
	public int MaxEveryDayNum;
}

public class TaskHighDefinePackCfgLoader : ConfigLoaderBase
{
	Dictionary<int, TaskHighDefinePackCfg> m_data = new Dictionary<int, TaskHighDefinePackCfg>();

	protected override void OnLoad()
	{
        if (!ReadConfig<TaskHighDefinePackCfg>("Exported/task_highdefinepack_cfg.xml", OnReadRow, "config.bundle"))
			return;//end
	}

	void OnReadRow(TaskHighDefinePackCfg row)
	{
		m_data[row.ID] = row;
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	public TaskHighDefinePackCfg GetValue(int id)
	{
		TaskHighDefinePackCfg data = null;
		// An unknown ID returns null, since the failed lookup leaves data at its default.
		if (!m_data.TryGetValue(id, out data))
		{
		}
		return data;
	}

	public List<TaskHighDefinePackCfg> GenuisTypeData()
	{
		// ToList copies the current values into a new list that later loads or unloads do not
		// change.
		return m_data.Values.ToList();
	}
}
