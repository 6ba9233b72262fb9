/*
 * Five event record members, valued zero to four in declared order.
 */
namespace Info
{
	public enum EVENT_RECOfRD_REC
	{
		EVENT_RECORD_RULE,
		EVENT_RECORD_EXE,
		EVENT_RECORD_CMD,
		EVENT_RECORD_COUNT,
		EVENT_RECORD_FINISH
	}
}
