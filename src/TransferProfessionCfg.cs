/*
 * Defines a profession-transfer config row and loads it from an XML table, expanding the row's
 * comma- and semicolon-delimited strings into typed lists. Each row is stored under the key ID ×
 * 100 + Prof. Lookups by transfer level and profession, or by an entity's or network object's
 * TransferProfessionLevel and Prof properties, all go through that key. The attack-skill lookup
 * falls back through lower transfer levels when a level has no attack skills.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;
/// <summary>
/// 转职信息对象
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class TransferProfessionCfg
{
	public int ID;
	public string Name;
    public string Desc;
    //角色类型
    public int Type;
    //转职后职业编号，1，2,3
    public int Prof;
    public int Point;
    public int NeedLevel;
    public string Skill;
    public string Icon;
    //攻击技能
    public string GetAttackSkill;
    public List<TransferProfessionSkill> GetAttackSkillList;
    //攻击技能清除
    public string RemoveAttackSkill;
    public List<TransferProfessionSkill> RemoveAttackSkillList;
    //需要物品
    public string NeedItem;
    public List<TransferProfessionItem> NeedItemList;
    //解锁任务ID
    public string TaskID;
    public List<List<int>> TaskIDList;
    //解锁装备
    public string UnlockEquipment;
    public List<string> UnlockEquipmentList;
    //替换基础战斗属性id,id之间用,符号分割
    public string PropAdd;
    public List<int> PropAddList;
    public List<int> PropValueList;

    /// <summary>
    /// Starts the delimited source strings empty and allocates every parsed list, so the row parser
    /// can append without null checks.
    /// </summary>
    public TransferProfessionCfg()
    {
        ID = 0;
        Type = 0;
        Prof = 0;
        GetAttackSkill = string.Empty;
        RemoveAttackSkill = string.Empty;
        NeedItem = string.Empty;
        TaskID = string.Empty;
        UnlockEquipment = string.Empty;
        PropAdd = string.Empty;

        GetAttackSkillList = new List<TransferProfessionSkill>();
        RemoveAttackSkillList = new List<TransferProfessionSkill>();
        NeedItemList = new List<TransferProfessionItem>();
        TaskIDList = new List<List<int>>();
        UnlockEquipmentList = new List<string>();
        PropAddList = new List<int>();
        PropValueList = new List<int>();
    }

}

[Hotfix(HotfixFlag.Stateless)]
public class TransferProfessionCfgLoader : ConfigLoaderBase
{
    /// <summary>
    /// The largest row ID seen across the loaded rows.
    /// </summary>
    public int MaxLevel;
    private Dictionary<int, TransferProfessionCfg> m_data = new Dictionary<int, TransferProfessionCfg>();
    protected override void OnLoad()
    {
        if (!ReadConfig<TransferProfessionCfg>("Exported/role_transfer_cfg.xml", OnReadRow, "config.bundle")) { return; }
    }
    /// <summary>
    /// Called once per parsed row. It expands each delimited string into its list, then stores the
    /// row, replacing any earlier row with the same key.
    /// </summary>
    void OnReadRow(TransferProfessionCfg row)
    {
        if(row.ID > MaxLevel){
            MaxLevel = row.ID;
        }
        //攻击技能，技能id,技能等级
        string attackSkill = row.GetAttackSkill;
        if(!string.IsNullOrEmpty(attackSkill)){
            // Values come in id,level pairs, e.g. "101,2,102,1" gives skill 101 at level 2 and
            // skill 102 at level 1, so the string must hold an even number of values.
            string[] skillArray = attackSkill.Split(',');
            for(int i = 0; i < skillArray.Length; i+=2){
                int id = GameConvert.IntConvert(skillArray[i], 0);
                int level = GameConvert.IntConvert(skillArray[i+1], 0);
                TransferProfessionSkill skill = new TransferProfessionSkill();
                skill.skillID = id;
                skill.skillLevel = level;
                row.GetAttackSkillList.Add(skill);
            }
        }
        //清除所学技能id
        string removeSkill = row.RemoveAttackSkill;
        if(!string.IsNullOrEmpty(removeSkill)){
            string[] skillArray = removeSkill.Split(',');
            // Each entry is a bare skill ID, and every entry gets level 1.
            for(int i = 0; i < skillArray.Length; i++){
                int id = GameConvert.IntConvert(skillArray[i], 0);
                TransferProfessionSkill skill = new TransferProfessionSkill();
                skill.skillID = id;
                skill.skillLevel = 1;
                row.RemoveAttackSkillList.Add(skill);
            }
        }
        //需要物品
        string needItem = row.NeedItem;
        if(!string.IsNullOrEmpty(needItem)){
            // Uses the same pairing as the attack skills, as id,count, so "5,10" means ten of item
            // 5.
            string[] itemArray = needItem.Split(',');
            for(int i = 0; i < itemArray.Length; i += 2){
                int id = GameConvert.IntConvert(itemArray[i], 0);
                int count = GameConvert.IntConvert(itemArray[i + 1], 0);
                TransferProfessionItem item = new TransferProfessionItem();
                item.itemID = id;
                item.itemCount = count;
                row.NeedItemList.Add(item);
            }
        }
        //解锁任务
        string taskID = row.TaskID;
        if (!string.IsNullOrEmpty(taskID))
        {
            // Semicolons separate task groups and commas separate the IDs within a group, so
            // "1,2;3" yields [[1,2],[3]].
            string[] taskIDArry = taskID.Split(';');
            for (int i = 0; i < taskIDArry.Length; i++)
            {
                string[] TaskListArry = taskIDArry[i].Split(',');
                List<int> taskGroup = new List<int>();
                for (int j = 0; j < TaskListArry.Length; j++)
                {
                    int id = GameConvert.IntConvert(TaskListArry[j], 0);
                    taskGroup.Add(id);
                }
                row.TaskIDList.Add(taskGroup);
            }
        }
        //解锁装备
        string unlock = row.UnlockEquipment;
        if(!string.IsNullOrEmpty(unlock)){
            // Equipment entries are kept as strings and are not converted to numbers.
            row.UnlockEquipmentList.AddRange(unlock.Split(','));
        }
        //替换基础战斗属性id,id之间用,符号分割
        string propAdd = row.PropAdd;
        if(!string.IsNullOrEmpty(propAdd)){
            string[] propArray = propAdd.Split(',');
            for(int i = 0; i < propArray.Length; i++){
                int type = GameConvert.IntConvert(propArray[i], 0);
                row.PropAddList.Add(type);
            }
        }

        // E.g. ID 3 and Prof 2 give key 302. Keys stay distinct only while Prof is between 0 and
        // 99.
        int key = row.ID * 100 + row.Prof;
        m_data[key] = row;
    }
    protected override void OnUnload()
    {
        m_data.Clear();
    }
    public TransferProfessionCfg GetTransferProfessionCfg(int transferLevel, int prof)
    {
        int key = transferLevel * 100 + prof;
        // Returns null when no row was loaded for that level and profession.
        return m_data.ContainsKey(key)?m_data[key]:null;
    }
    public TransferProfessionCfg GetTransferProfessionCfg(BaseEntity entity)
    {
        if(entity == null){
            return null;
        }
        return GetTransferProfessionCfg(entity.NetObject);
    }
    public TransferProfessionCfg GetTransferProfessionCfg(NetObject netObject)
    {
        if(netObject == null){
            return null;
        }
        int transferLevel = netObject.GetProperty<int>("TransferProfessionLevel", 0);
        int prof = netObject.GetProperty<int>("Prof", 0);
        return GetTransferProfessionCfg(transferLevel, prof);
    }
    public List<TransferProfessionSkill> GetTransferProfessionAttackSkill(BaseEntity entity)
    {
        if(entity == null){
            return null;
        }
        return GetTransferProfessionAttackSkill(entity.NetObject);
    }
    public List<TransferProfessionSkill> GetTransferProfessionAttackSkill(NetObject netObject)
    {
        if(netObject == null){
            return null;
        }
        int transferLevel = netObject.GetProperty<int>("TransferProfessionLevel", 0);
        int prof = netObject.GetProperty<int>("Prof", 0);
        return GetTransferProfessionAttackSkill(transferLevel, prof);
    }
    public List<TransferProfessionSkill> GetTransferProfessionAttackSkill(int transferLevel, int prof)
    {
        // A profession of zero or below returns null before any lookup.
        if(prof <= 0){
            return null;
        }
        //如果本阶段没有技能，就使用低阶技能
        while(transferLevel >= 0){
            if(transferLevel < 0){
                break;
            }
            TransferProfessionCfg cfg = GetTransferProfessionCfg(transferLevel, prof);
            if(cfg!=null && cfg.GetAttackSkillList.Count > 0){
                return cfg.GetAttackSkillList;
            }else{
                return GetTransferProfessionAttackSkill(--transferLevel, prof);
            }
        }
        TransferProfessionCfg cfgDef = GetTransferProfessionCfg(0, prof);
        return cfgDef != null ? cfgDef.GetAttackSkillList : null;
    }
}
