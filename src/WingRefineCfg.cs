/*
 * Loads wing refine rows from their XML table into a dictionary keyed by ID, where a repeated ID
 * overwrites the earlier row. GetConfig returns the row for an ID, or null.
 */
using System.Collections.Generic;
/// <summary>
/// 羽翼配置
/// </summary>
public class WingRefineCfg
{
	public int ID;
    public string AddProp1;
    public string AddProp2;
    public string NeedItem;
} 



public class WingRefineCfgLoader : ConfigLoaderBase
{ 
	private Dictionary<int, WingRefineCfg> m_data = new Dictionary<int, WingRefineCfg>();
	protected override void OnLoad()
	{
	    if(!ReadConfig<WingRefineCfg>("Exported/wing_refine_cfg.xml", OnReadRow, "config.bundle")) return;
	}

    protected override void OnUnload()
	{
		m_data.Clear();
	}
	void OnReadRow(WingRefineCfg row)
	{
		m_data[row.ID] = row;
		
	}

    public WingRefineCfg GetConfig(int id)
    {
        WingRefineCfg cfg = null;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }
}
