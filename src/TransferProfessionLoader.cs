/*
 * Pairs a skill ID with a level, and an item ID with a count.
 */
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

