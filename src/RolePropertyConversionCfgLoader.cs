/*
 * Loads role_property_conversion_cfg.xml into an ID-keyed table and builds per-profession property
 * maps on request. GetValueForPropId walks every row and treats Prof 0 as applying to all
 * professions.
 */
using System;
using System.Collections.Generic;

public class RolePropertyConversionCfg
{
    public int ID;
    public int Prof;
    public int Type;
    public string DesProp;
    public string Base;
    public float Mul;
}
public class RolePropertyConversionCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, RolePropertyConversionCfg> m_data = new Dictionary<int, RolePropertyConversionCfg>();
    protected override void OnLoad()
    {
        if (!ReadConfig<RolePropertyConversionCfg>("Exported/role_property_conversion_cfg.xml", OnReadRow))
        {
            return;
        }
	}

    private void OnReadRow(RolePropertyConversionCfg row)
    {
        // A later row with the same ID replaces the earlier one.
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }
    /// <summary>
    /// 根据强化属性加成id，返回强化配置数据
    /// </summary>
    /// <param name="id">强化属性id</param>
    /// <returns></returns>
	public RolePropertyConversionCfg GetConfig(int id)
    {
        RolePropertyConversionCfg data;
        m_data.TryGetValue(id, out data);
        return data;
    }

    /// <summary>
    /// 根据子职业id，获取子职业对应的属性加成
    /// </summary>
    /// <param name="profId">子职业id</param>
    /// <returns></returns>
    public Dictionary<string, RolePropertyConversionCfg> GetValueForPropId(int profId)
    {
        // Each call builds a new dictionary keyed by DesProp, but it holds the same row objects as
        // the loaded table.
        Dictionary<string, RolePropertyConversionCfg> propDic = new Dictionary<string, RolePropertyConversionCfg>();
        Dictionary<int, RolePropertyConversionCfg>.Enumerator roleEn = m_data.GetEnumerator();
        while(roleEn.MoveNext())
        {
            int prof = m_data[roleEn.Current.Key].Prof;
            // For profId 5, rows with Prof 0 or Prof 5 are taken, and a row with Prof 3 is
            // skipped.
            if(prof == 0 || prof == profId)
            {
                string name = m_data[roleEn.Current.Key].DesProp;
                // Add throws ArgumentException if two matching rows share a DesProp, for example a
                // Prof 0 row and a Prof 5 row that name the same property.
                propDic.Add(name, m_data[roleEn.Current.Key]);
            }
        }
        return propDic;
    }

}
