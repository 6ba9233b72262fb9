/// <summary>
/// A piece of equipment: slot type, class and level needs, quality, enhancement formula and
/// properties (AddProp-encoded), weapon models and skills, and how it drops on the ground. Public
/// fields, read by name as default properties.
/// </summary>
public class EquipMainCfg
{
    public int ID;
    public string EquipType;
    /// <summary>Class that can wear it; 99 is any class.</summary>
    public int Prof;
    public int ProfRank;
    public int NeedLevel;
    public int NeedProp0;
    public int NeedProp1;
    public int Rank;
    public int Color;
    public int Star;
    public string Photo;
    public string ItemBaseTips;
    public string ItemFunctionTips;
    public int CanAutomaticSell;
    public int RandomProp;
    public int MaxPartValue;
    public int FormulaID;
    public int AddProp0;
    public int AddProp1;
    public int AddProp2;
    public int AddProp3;
    public int AddProp4;
    public int AddProp5;
    public int WeaponType;
    public int LeftWeapon;
    public int RightWeapon;
    public int HandWeapon;
    public int HandWeapon2;
    public int SkillID;
    public int ReloadSkillID;
    public int BulletsID;
    public int DropEffectID;
    public int DropEffectID2;
    public float PickupRange;
    public int LifeTime;
    /// <summary>Effect shown as the wing when this is worn as one; 0 for none.</summary>
    public int WingEffects;
    /// <summary>The detail panel a worn piece opens (EquipInfoPanel, InfoMeleePanel, ...); empty for none.</summary>
    public string Prefabs;
    public string Script;
}
