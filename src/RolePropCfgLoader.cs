/*
 * Loads role_pro_cfg.xml into two indexes of the same rows, one by Property name and one by ID,
 * which OnReadRow fills together.
 */
using System.Collections.Generic;

public class RolePropCfg
{
    public int ID;
    public string Property;
    public int IsPercent;
    public int Category;
}
public class RolePropCfgLoader : ConfigLoaderBase
{
    private Dictionary<string, RolePropCfg> m_data = new Dictionary<string, RolePropCfg>();
    private Dictionary<int, RolePropCfg> m_propDic = new Dictionary<int, RolePropCfg>();
    protected override void OnLoad()
    {
        if (!ReadConfig<RolePropCfg>("Exported/role_pro_cfg.xml", OnReadRow))
        {
            return;
        }
	}

    private void OnReadRow(RolePropCfg row)
    {
        m_data[row.Property] = row;
        m_propDic[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

	/// <summary>
	/// Returns the row's IsPercent flag for a property name, or 0 when the name is unknown.
	/// </summary>
	public int GetConfig(string property)
    {
        int isPer = 0;
        RolePropCfg data;
        m_data.TryGetValue(property, out data);
        if(data != null)
        {
            isPer = data.IsPercent;
        }
        return isPer;
    }

    public RolePropCfg GetConfigInfo(int id)
    {
        RolePropCfg data;
        // Returns null when the ID is missing.
        m_propDic.TryGetValue(id, out data);
        return data;

    }
}
