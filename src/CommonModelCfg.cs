/// <summary>
/// Row of the model table, keyed by a unique ID. CommonModelCfgLoader files each row by NPCType: 1
/// into the beauty list, 2 into pets and 3 into wings. Rows with other values stay only in the ID
/// lookup.
/// </summary>
public class CommonModelCfg
{
    public int ID;
    public string Name;
    public string Script;
    public string ModelName;
    public string Controller;
    public float MoveSpeed;
    public int ActiveID;
    public string FosterID;
    public int EquipType;
    public int NeddActive;
    public int AttackID;
    public int REC_combo_skill_rec;
    public string SkillBag;
    public int NPCType;
    public string Photo;
    public int Level;
    public int WingEffects;
    public int UnlockEquip;
    public int color;
    public int PassiveSkill;
    public int UpLevelID;
    public int UpLevel;
    public string Effect;
    public int IsAddTime;
    public int GrowthItem;
}
