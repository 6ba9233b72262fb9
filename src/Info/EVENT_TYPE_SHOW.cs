/*
 * Four shown event kinds, and STORY, EREA and ENCOUNTER share EVENT_TYPE's values.
 */
namespace Info
{
	public enum EVENT_TYPE_SHOW
	{
		EVENT_NONE,
		EVENT_STORY,
		EVENT_EREA,
		EVENT_ENCOUNTER
	}
}
