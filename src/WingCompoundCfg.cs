/*
 * Loads wing compound rows grouped by ID, treating each ID as a rank or large class whose rows may
 * differ by profession. A rank with one row applies to every profession. A rank with several rows
 * is split by profession, and the lookups and class listings below follow that rule.
 */
using System.Collections.Generic;
/// <summary>
/// 羽翼配置
/// </summary>
public class WingCompoundCfg
{
	public int ID;
    public int Prof;
	public string RankName;
    public string TypeName;
    public string GetItem;
    public string NeedItem;
    public string NeedWing;
    public float BaseRate;
    public float MaxLimitRate;
} 


public class WingCompoundCfgLoader : ConfigLoaderBase
{ 
	private Dictionary<int, List<WingCompoundCfg>> m_data = new Dictionary<int, List<WingCompoundCfg>>();
	protected override void OnLoad()
	{
	    if(!ReadConfig<WingCompoundCfg>("Exported/wing_compound_cfg.xml", OnReadRow, "config.bundle")) return;
	}

    void OnReadRow(WingCompoundCfg row)
	{
        List<WingCompoundCfg> cfgList;
        if(m_data.TryGetValue(row.ID, out cfgList))
        {
            cfgList.Add(row);
        }
        else
        {
            cfgList = new List<WingCompoundCfg>();
            cfgList.Add(row);
            m_data[row.ID] = cfgList;
        }
		
	}
    protected override void OnUnload()
	{
		m_data.Clear();
	}

    /// <summary>
    /// A single-row rank is returned whatever prof is passed. With several rows, the first row with
    /// a matching Prof wins, and no match gives null.
    /// </summary>
    public WingCompoundCfg GetConfig(int rank,int prof)
    {
        List<WingCompoundCfg> cfgList;
        if(m_data.TryGetValue(rank, out cfgList))
        {
            if (cfgList.Count == 1)
            {
                return cfgList[0];
            }
            else if (cfgList.Count > 1)
            {
                for (int i = 0; i < cfgList.Count; i++)
                {
                    if (cfgList[i].Prof == prof)
                    {
                        return cfgList[i];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the loader's own dictionary, so any change a caller makes alters what the lookups
    /// see.
    /// </summary>
    public Dictionary<int, List<WingCompoundCfg>> GetData()
    {
        return m_data;
    }
    /// <summary>
    /// Dictionary keys are unique, so this lists each rank once, in the dictionary's enumeration
    /// order.
    /// </summary>
    public List<int> GetLargeClassList()
    {
        List<int> ranks = new List<int>();
        var iter = m_data.GetEnumerator();
        while (iter.MoveNext())
        {
            int id = iter.Current.Key;
            if (!ranks.Contains(id))
            {
                ranks.Add(id);
            }
        }
        return ranks;
    }
    /// <summary>
    /// Lists the distinct professions of a rank only when it has several rows. A single-row rank or
    /// an unknown rank gives an empty list.
    /// </summary>
    public List<int> GetSmallClassList(int largeClass)
    {
        List<int> profs = new List<int>();
        var iter = m_data.GetEnumerator();
        while (iter.MoveNext())
        {
            int id = iter.Current.Key;
            if (id != largeClass) {
                continue;
            }
            List<WingCompoundCfg> list = iter.Current.Value;
            if (list.Count > 1)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    int prof = list[i].Prof;
                    if (!profs.Contains(prof))
                    {
                        profs.Add(prof);
                    }
                }
            }
        }
        return profs;
    }
    /// <summary>
    /// 获取大类名字
    /// </summary>
    /// <param name="largeClass"></param>
    /// <returns></returns>
    public string GetRankName(int largeClass)
    {
        List<WingCompoundCfg> list;
        if (m_data.TryGetValue(largeClass, out list) && list.Count>0)
        {
            return list[0].RankName;
        }
        return string.Empty;
    }
    /// <summary>
    /// True when the rank exists with other than exactly one row. Each loaded list starts with one
    /// row, so in practice this means the rank has several rows, the same case GetConfig splits by
    /// profession.
    /// </summary>
    public bool IsMixtureProf(int largeClass)
    {
        List<WingCompoundCfg> cfgList;
        if (m_data.TryGetValue(largeClass, out cfgList))
        {
            if (cfgList.Count == 1)
            {
                return false;
            }
            else return true;
        }
        return false;
    }

}
