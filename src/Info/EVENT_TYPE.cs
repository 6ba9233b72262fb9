/*
 * Event types valued zero to five, then explicit 99 and 100.
 */
namespace Info
{
	public enum EVENT_TYPE
	{
		EVENT_COMMON,
		EVENT_STORY,
		EVENT_EREA,
		EVENT_ENCOUNTER,
		EVENT_WAR,
		EVENT_EREA_PLAYER,
		EVENT_EREA_TOTAL = 99,
		EVENT_TYPE_COUNT = 100
	}
}
