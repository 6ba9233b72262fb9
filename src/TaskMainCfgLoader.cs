using System;
using System.Collections.Generic;
using System.Linq;

public class TaskMainCfg
{
	public int ID;
	public int Line;
	public int Type;
	public string Name;
	public int AcceptScene;
	public int AcceptNPC;
	public int AcceptHrefevent;
	public int IsAcceptHrefevent;
	public int IsAcceptStory;
	public int SubmitScene;
	public int SubmitNPC;
	public int SubmitHrefevent;
	public int IsSubmitHrefevent;
	public int IsSubmitStory;
	public int AcceptTransmitHrefevent;
	public int SubmitTransmitHrefevent;
	public int CanTransmitHrefevent;
	public int MinJoinLevel;
	public int MaxJoinLevel;
	public int PreTask;
	public int NectTask;
}

public class TaskMainCfgLoader : ConfigLoaderBase
{
    Dictionary<int, TaskMainCfg> m_data = new Dictionary<int, TaskMainCfg>();

	protected override void OnLoad()
	{
		if (!ReadConfig<TaskMainCfg>("Exported/task_main_cfg.xml", OnReadRow, "config.bundle"))
			return;//end
	}

	void OnReadRow(TaskMainCfg row)
	{
        m_data[row.ID] = row;
	}

	protected override void OnUnload()
	{
        m_data.Clear();
	}

    public TaskMainCfg GetValue(int id)
    {
        TaskMainCfg data = null;
        // An unknown ID returns null before any flag is touched.
        if (!m_data.TryGetValue(id, out data))
        {
            return null;
        }
        if (data.Line == 4)
        {
            if (HasPermission())
            {
                data.IsAcceptHrefevent = 1;
                data.IsSubmitHrefevent = 1;
            }
            else
            {
                data.IsAcceptHrefevent = 0;
                data.IsSubmitHrefevent = 0;
            }
        }
        else if (data.Line == 5)
        {
            // Level falls back to 0 when absent; 79 clears both flags and 80 sets both.
            int level = NetObjectManager.MainPlayer.GetProperty<int>("Level", 0);
            if (level >= 80)
            {
                data.IsAcceptHrefevent = 1;
                data.IsSubmitHrefevent = 1;
            }
            else
            {
                data.IsAcceptHrefevent = 0;
                data.IsSubmitHrefevent = 0;
            }
        }
        // The returned object is the cached row, so these flag writes are seen by every other
        // holder of it.
        return data;
    }

	public List<TaskMainCfg> GenuisTypeData()
	{
        return m_data.Values.ToList();
	}

    public bool HasPermission()
    {
        // Looks up the VIP limit record for automatic guild tasks; any TotalCount above zero
        // grants permission.
        VipLimitRec limit = MonoBehaviourSingleton<VipInfo>.Instance.GetLimitRec(ActionType.VIP_TYPE_TASK_GUILD_AUTO);
        return limit.TotalCount > 0;
    }
}
