
/*
 * Names six CLONE_TEAM_RESULT outcomes, valued zero through five in declared order.
 */
namespace Info
{
	public enum CLONE_TEAM_RESULT
	{
		CLONE_TEAM_RESULT_TEAM_REQUIRE,
		CLONE_TEAM_SWITCH_SINGLE,
		CLONE_TEAM_WAIT_TEAM_MEMBER,
		CLONE_TEAM_CANCEL,
		CLONE_TEAM_SUCCESS,
		CLONE_TEAM_ERROR
	}
}
