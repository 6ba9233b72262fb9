/*
 * Mount upgrade outcomes, running from FAIL at zero to MAX at four.
 */
namespace Info
{
	public enum E_UPGRADE_MOUNT_RESULT
	{
		E_UPGRADE_MOUNT_FAIL,
		E_UPGRADE_MOUNT_EXP_ADD,
		E_UPGRADE_MOUNT_LEVEL_UP,
		E_UPGRADE_MOUNT_RANK_LEVEL_UP,
		E_UPGRADE_MOUNT_MAX
	}
}
