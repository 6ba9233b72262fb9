using System.Collections.Generic;

/// <summary>
/// Default "combo_skill_rec" records, keyed by the record ID an NPC's REC_combo_skill_rec holds.
/// </summary>
public class ComboSkillRecLoader : ConfigLoaderBase
{
    private Dictionary<string, List<List<object>>> m_data = new Dictionary<string, List<List<object>>>();

    protected override void OnLoad()
    {
        ReadConfig<ComboSkillRecCfg>("Exported/combo_skill_rec.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(ComboSkillRecCfg row)
    {
        List<List<object>> rows;
        if (!m_data.TryGetValue(row.ID, out rows))
        {
            rows = new List<List<object>>();
            m_data.Add(row.ID, rows);
        }
        rows.Add(new List<object> { row.Step, row.SkillID });
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// The record's rows, or null when there is no record with this ID.
    /// </summary>
    public List<List<object>> GetConfig(string id)
    {
        List<List<object>> rows;
        m_data.TryGetValue(id, out rows);
        return rows;
    }
}
