/*
 * Two fight states, and LS_FIGHT_STATE_COUNT equals two, their count.
 */
namespace Info
{
	public enum E_FIGHT_STATE
	{
		LS_NORMAL,
		LS_FIGHT,
		LS_FIGHT_STATE_COUNT
	}
}
