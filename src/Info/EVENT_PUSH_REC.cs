/*
 * Five push record members, valued zero to four in declared order.
 */
namespace Info
{
	public enum EVENT_PUSH_REC
	{
		EVENT_PUSH_ID,
		EVENT_PUSH_TIME,
		EVENT_PUSH_SAVE,
		EVENT_PUSH_PARAM,
		EVENT_PUSH_TYPE
	}
}
