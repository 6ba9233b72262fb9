/*
 * Loads ring_main_cfg.xml into an ID-keyed table that GetConfig reads; ReadConfig delivers the
 * rows one at a time through OnReadRow.
 */
using System.Collections.Generic;

public class RingMainCfg
{
    public int ID;
    public int Name;
    public int NeedTaskID;
    public int NeedEventID;
    public int SkillPoint;
    public int ClickHrefevent;
    public string SkillIcon;
    public string TitleContent;
    public int NextID;
}
public class RingMainCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, RingMainCfg> m_data = new Dictionary<int, RingMainCfg>();
    protected override void OnLoad()
    {
        ReadConfig<RingMainCfg>("Exported/ring_main_cfg.xml", OnReadRow);
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    void OnReadRow(RingMainCfg data)
    {
        // This uses Add rather than the indexer, so a second row with the same ID throws
        // ArgumentException instead of replacing the first.
        m_data.Add(data.ID,data);
    }

    public RingMainCfg GetConfig(int key)
    {
        RingMainCfg item;
        // On a miss, item is left null and returned as is.
        m_data.TryGetValue(key, out item);
        return item;
    }
}
