/*
 * Five guild positions, from guild_pos_none at zero to guild_pos_member at four.
 */
namespace Info
{
	public enum FACTION_POS
	{
		guild_pos_none,
		guild_pos_leader,
		guild_pos_aide,
		guild_pos_elite,
		guild_pos_member
	}
}
