/*
 * Maps command names to integer codes, and each unassigned member takes one more than the member
 * before it.
 */
namespace Info
{
	public enum COMMAND_CODE
	{
		COMMAND_BEFORE_DAMAGE = 600,
		COMMAND_RULE_FINISHED = 401,
		COMMAND_NO_ATTACKER = 551,
		COMMAND_RULE_STARTED = 501,
		COMMAND_TAKE_EVENT = 508,
		COMMAND_HAS_ATTACKER = 550,
		COMMAND_BEFORE_BE_DAMAGE = 601,
		/// <summary>
		/// Takes 602, one past COMMAND_BEFORE_BE_DAMAGE, so the next three members are 603 to 605.
		/// </summary>
		COMMAND_DAMAGE_TARGET,
		COMMAND_BE_DAMAGE,
		COMMAND_KILL_TARGET,
		COMMAND_BE_KILL,
		COMMAND_BUFFER_ACTIVE = 670,
		COMMAND_RESTORE_TARGET = 606,
		COMMAND_BUFFER_DEACTIVE = 671,
		COMMAND_BE_RESTORE = 607,
		/// <summary>
		/// Takes 608, one past COMMAND_BE_RESTORE, so COMMAND_END_SPRING ends up at 611.
		/// </summary>
		COMMAND_ATTACK_TARGET,
		COMMAND_BE_ATTACK,
		COMMAND_ON_SPRING,
		COMMAND_END_SPRING
	}
}
