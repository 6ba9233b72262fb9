/*
 * Builds random role names from role_random_name_cfg.xml. While loading, rows are sorted into two
 * text pools by ID prefix, and RandomRoleName joins one random piece from each pool.
 */
using System;
using System.Collections.Generic;


public class RoleRandomNameCfg
{
    public int ID;
    public int MaxNumber;
    public string Content;
    
}
public class RoleRandomNameCfgLoader : ConfigLoaderBase
{
    private List<string> m_last_name = new List<string>();
    private List<string> m_name = new List<string>();
    protected override void OnLoad()
    {
        //配置表加载
        if (!ReadConfig<RoleRandomNameCfg>("Exported/role_random_name_cfg.xml", OnReadRow))
        {
            return;
        }
    }

    private void OnReadRow(RoleRandomNameCfg row)
    {
        string piece = row.Content;
        // The first three characters of the ID pick the pool: an ID such as 151007 feeds m_name,
        // 152007 feeds m_last_name, and any other prefix is dropped. An ID with fewer than three
        // characters makes Substring throw.
        if (row.ID.ToString().Substring(0, 3) == "151")
        {
            m_name.Add(piece);

        }
        if (row.ID.ToString().Substring(0, 3) == "152")
        {
            m_last_name.Add(piece);
        }
    }
    protected override void OnUnload()
    {
        m_last_name.Clear();
        m_name.Clear();
    }

    public string RandomRoleName()
    {
        // The m_name piece (from the 151 rows) comes first. An empty pool contributes an empty
        // string, so with both pools empty the result is "".
        return GetName() + GetLastName();
    }
    private string GetLastName()
    {
        // Integer Random.Range excludes the upper bound, so count is always 1 and exactly one piece is
        // appended.
        int count = UnityEngine.Random.Range(1, 2);
        string lastName = string.Empty;
        if (m_last_name != null && m_last_name.Count > 0)
        {
            for (; count > 0; count--)
            {
                int index = UnityEngine.Random.Range(0, m_last_name.Count);
                lastName += m_last_name[index];
            }
        }
        return lastName;
    }
    private string GetName()
    {
        // Returns an empty string when no 151 rows were loaded.
        if (m_name != null && m_name.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, m_name.Count);
            return m_name[index];
        }
        return string.Empty;
    }
}
