/*
 * Loads robot_cfg.xml into an ID-keyed table and serves per-model view values from it, such as
 * field_of_View, the uTC offsets and show_RY. GetPosValue and GetAngle scan every row for a
 * matching ID instead of using the key lookup, but they read the same rows that GetValue returns.
 */
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// robot_cfg.xml对应的cfg文件
/// </summary>
public class RobotCfg
{
    public int ID;
    public string ModelName;
    public string Controller;
    public string MatResource;
    public string Photo;
    public string SmallPhoto;
    public float LOS_D;
    public float LOS_L = 0;
    public float LOS_R = 0;
    public float Min_Distance;
    public float Max_Distance;
    public float X_Rotation;
    public int ShowState;
    public float field_of_View;
    public float uTC_Y;
    public float uTC_Z;
    public float show_RY;
    public int moveSound;
    public int moveEffect;
}
public class RobotCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, RobotCfg> m_data = new Dictionary<int, RobotCfg>();
    protected override void OnLoad()
    {
        if (!ReadConfig<RobotCfg>("Exported/robot_cfg.xml", OnReadRow))
        {
            return;
        }
	}

    private void OnReadRow(RobotCfg row)
    {
        // A later row with the same ID overwrites the earlier one.
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }
    public RobotCfg GetValue(int id)
    {
        return m_data.ContainsKey(id) ? m_data[id] : null;
    }

    public void GetPosValue(int modelId, ref float field, ref float uTC_Y, ref float uTC_Z)
    {
        // When no row matches, the three ref arguments keep whatever the caller passed in, so
        // callers need to preset their defaults.
        foreach (var item in m_data.Values)
        {
            if (item.ID == modelId)
            {
                field = item.field_of_View;
                uTC_Y = item.uTC_Y;
                uTC_Z = item.uTC_Z;
            }
        }
    }

    public float GetAngle(int modelId)
    {
        foreach (var item in m_data.Values)
        {
            if (item.ID == modelId)
            {
                return item.show_RY;
            }
        }
        // Returns 0 when no row has this ID.
        return 0;
    }

    public List<RobotCfg> GetData()
    {
        // Returns a new list of the rows in dictionary enumeration order; the row objects
        // themselves are shared with the table.
        return m_data.Values.ToList();
    }
}
