/*
 * Reads red_point_cfg.xml rows into an ID lookup and into an index of red-point IDs grouped by
 * panel. ReadConfig fills both row by row through the OnReadRow callback.
 */
using System.Collections.Generic;

public class RedPointCfg
{
    public int ID;
    public int Condition;
    public string Panel;
    public string Button;
    public string RedPoint;
    public int Status;
};
public class RedPointCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, RedPointCfg> m_data = new Dictionary<int, RedPointCfg>();
    private Dictionary<string, List<int>> m_RedPointPanelDic = new Dictionary<string, List<int>>();
    protected override void OnLoad()
    {
        if (!ReadConfig<RedPointCfg>("Exported/red_point_cfg.xml", OnReadRow))
        {
            return;
        }
    }

    private void OnReadRow(RedPointCfg row)
    {
        // A repeated ID replaces the earlier row here, but the panel index below still gets that
        // ID appended again.
        m_data[row.ID] = row;

        // Rows that share a Panel value collect their IDs in file order. For example, rows 5 and 9
        // on the same panel give [5, 9].
        if (m_RedPointPanelDic.ContainsKey(row.Panel))
        {
            List<int> value = m_RedPointPanelDic[row.Panel];
            value.Add(row.ID);
        }
        else
        {
            List<int> value = new List<int>();
            value.Add(row.ID);
            m_RedPointPanelDic.Add(row.Panel, value);
        }
    }


    protected override void OnUnload()
    {
        m_data.Clear();
    }

    //注意返回的不是一个new的对象
    //客户端不要修改返回值的数据
    public List<int> GetRedPointPanelDic(string panel)
    {
        List<int> list;
        if (!m_RedPointPanelDic.TryGetValue(panel, out list))
        {
            // An unknown panel yields a fresh empty list that is not stored, so callers never
            // receive null.
            list = new List<int>();
        }
        return list;
    }

    public RedPointCfg GetValue(int id)
    {
        RedPointCfg cfg = null;
        if (!m_data.TryGetValue(id, out cfg))
        {
        }
        return cfg;
    }
}
