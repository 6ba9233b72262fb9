using System.Collections.Generic;

/// <summary>
/// Battle-royale ranks keyed by rank.
/// </summary>
public class GradePointCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, GradePoint> m_data = new Dictionary<int, GradePoint>();

    protected override void OnLoad()
    {
        ReadConfig<GradePoint>("Exported/grade_point_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(GradePoint row)
    {
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for an unknown rank.
    /// </summary>
    public GradePoint GetValue(int rank)
    {
        GradePoint data;
        m_data.TryGetValue(rank, out data);
        return data;
    }
}
