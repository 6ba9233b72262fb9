/*
 * Loads upgrade-experience rows and groups them by ID, each group keeping file order, so that
 * GetConfig can find the row whose level band contains a given level.
 */
using System.Collections.Generic;

/// <summary>
/// 升级表配置
/// </summary>
public class UpgradeExpCfg
{
    public int ID;
	public int Level;
    public string UpExp;
    public string UpNeedExp;

        
}
public class UpgradeExpLoader : ConfigLoaderBase
{ 
	private Dictionary<int, List<UpgradeExpCfg>> m_data = new Dictionary<int, List<UpgradeExpCfg>>();
	protected override void OnLoad()
	{
	    if(!ReadConfig<UpgradeExpCfg>("Exported/upgrade_exp_cfg.xml", OnReadRow, "config.bundle")) return;
	}
      
	void OnReadRow(UpgradeExpCfg row)
	{
        List<UpgradeExpCfg> cfgList;
        if (m_data.TryGetValue(row.ID, out cfgList))
        {
            cfgList.Add(row);
        }
        else
        {
            cfgList = new List<UpgradeExpCfg>();
            cfgList.Add(row);
            m_data[row.ID] = cfgList;
        }
		
	}
    protected override void OnUnload()
	{
		m_data.Clear();
	}

    /// <summary>
    /// Each row's Level is the top of a band that starts at the previous row's Level. With Levels
    /// 10, 20 and 30, level 15 returns the second row and level 10 the first. A level above every
    /// bound, or a negative level, returns null.
    /// </summary>
    public UpgradeExpCfg GetConfig(int id,int level)
    {
        List<UpgradeExpCfg> cfgList;
        if (m_data.TryGetValue(id, out cfgList))
        {
            int rangeValue = 0;
            for (int i = 0; i < cfgList.Count; i++)
            {
                if (rangeValue <= level && level <= cfgList[i].Level)
                {
                    return cfgList[i];
                }
                else
                {
                    rangeValue = cfgList[i].Level;
                }
            }
        }
        return null;
    }



}
