/*
 * Loads role_key_cfg.xml and keeps three views of the same rows: by ID, by Prof, and by a
 * sex-and-profession string key that maps back to the row ID. OnReadRow fills all three together,
 * so for any key the lookups return the last row read for it.
 */
using System.Collections.Generic;

public class RoleKeyCfg
{
    public int ID;
    public int Sex;
    public int Prof;
    public int AttackType;
    public string SkillID;
    public int Equip;
    public string Item;
    public string BornBody;
    public string BornSetPro;
    public string ShowBone;
    public string ShowBody;
    public string ShowWeapon;
    public string Controller;
    public string DebutCamera;
    public string ProfText;
    public string IntroText;
    public int Difficulty;
    public string Dimension;
    public string FollowPosition;
    public string FollowRotation;
    public string FollowScale;
    public string Photo;
    public string ProfPhoto;
    public int TopLevel;
    public int RushEffect;
}
public class RoleKeyCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, RoleKeyCfg> m_data = new Dictionary<int, RoleKeyCfg>();
    private Dictionary<string, int> m_dataStrings = new Dictionary<string, int>();
    private Dictionary<int, RoleKeyCfg> m_dataProf = new Dictionary<int, RoleKeyCfg>();
    protected override void OnLoad()
    {
        if (!ReadConfig<RoleKeyCfg>("Exported/role_key_cfg.xml", OnReadRow))
        {
            return;
        }
	}

    private void OnReadRow(RoleKeyCfg row)
    {
        m_data[row.ID] = row;
        // Only one row per Prof is kept here. If several rows share a Prof, for example one per
        // Sex, the last one read wins.
        m_dataProf[row.Prof] = row;
        // This builds the composite key; for example, Sex 1 and Prof 3 give "1_3".
        // GetConfigIdBySexAndProf must build its key the same way.
        string key = string.Format("{0}_{1}", row.Sex, row.Prof);
        m_dataStrings[key] = row.ID;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

	public RoleKeyCfg GetConfig(int id)
    {
        RoleKeyCfg cfg;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }
    /// <summary>
    /// 仅用于创建角色Model使用
    /// </summary>
    public Dictionary<int, RoleKeyCfg> GetData
    {
        get
        {
            // Returns the loader's own dictionary, so any change a caller makes alters what every
            // other lookup sees.
            return m_data;
        }
    }

    public int GetConfigIdBySexAndProf(int sex,int prof)
    {
        int id = 0;
        string key = string.Format("{0}_{1}", sex, prof);
        // On a miss, TryGetValue sets id to 0, so a result of 0 means no matching row.
        m_dataStrings.TryGetValue(key, out id);
        return id;
    }

    public RoleKeyCfg GetConfigByProf(int prof)
    {
        RoleKeyCfg cfg;
        m_dataProf.TryGetValue(prof, out cfg);
        return cfg;
    }
}
