using System.Collections.Generic;

public class TransferProfessionSkill
{
	public int skillID;
	public int skillLevel;
}

public class TransferProfessionItem
{
	public int itemID;
	public int itemCount;
}

public class TransferProfessionCfg
{
	public int ID;
	public int Prof;
	public int Point;
	public int NeedLevel;
	public string NeedItem;
	public string GetAttackSkill;
	public string RemoveAttackSkill;
	public string TaskID;
	public string UnlockEquipment;
	public string PropAdd;
	/// <summary>
	/// Each raw string column has a list counterpart. The lists start empty and nothing in this
	/// class fills them, so code can iterate them without a null check.
	/// </summary>
	public List<TransferProfessionSkill> GetAttackSkillList = new List<TransferProfessionSkill>();
	public List<TransferProfessionSkill> RemoveAttackSkillList = new List<TransferProfessionSkill>();
	public List<TransferProfessionItem> NeedItemList = new List<TransferProfessionItem>();
	/// <summary>
	/// One inner list per group of task IDs, so grouping is kept rather than flattened.
	/// </summary>
	public List<List<int>> TaskIDList = new List<List<int>>();
	public List<string> UnlockEquipmentList = new List<string>();
	public List<int> PropAddList = new List<int>();
}
