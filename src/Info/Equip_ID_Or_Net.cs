/*
 * Equip source choice in which Only_ID is minus one, so zero matches no member.
 */
namespace Info
{
	public enum Equip_ID_Or_Net
	{
		Only_ID = -1,
		Only_Net = 1,
		Both = 2
	}
}
