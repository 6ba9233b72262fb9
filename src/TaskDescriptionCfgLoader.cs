/*
 * Reads task description rows from the exported XML into a dictionary keyed by ID, filled during
 * load and emptied on unload.
 */
using System.Collections.Generic;
using System.Linq;

public class TaskDescriptionCfg
{
	public int ID;
	public string AcceptDes;
	public int HideTalk;
	public string ProcessDes;
}

public class TaskDescriptionCfgLoader : ConfigLoaderBase
{
	Dictionary<int, TaskDescriptionCfg> m_data = new Dictionary<int, TaskDescriptionCfg>();

	protected override void OnLoad()
	{
		if (!ReadConfig<TaskDescriptionCfg>("Exported/task_description_cfg.xml", OnReadRow, "config.bundle"))
			return;//end
	}

	void OnReadRow(TaskDescriptionCfg row)
	{
		m_data[row.ID] = row;
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	public TaskDescriptionCfg GetValue(int id)
	{
		TaskDescriptionCfg data = null;
		// A missing ID leaves data null, so an unknown ID returns null and nothing is logged.
		if (!m_data.TryGetValue(id, out data))
		{
		}
		return data;
	}

	public List<TaskDescriptionCfg> GenuisTypeData()
	{
		// Returns a fresh list of the cached rows, in dictionary enumeration order.
		return m_data.Values.ToList();
	}
}
