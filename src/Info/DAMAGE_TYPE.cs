/*
 * Four damage kinds, with DAMAGE_TYPE_NONE as the zero default.
 */
namespace Info
{
	public enum DAMAGE_TYPE
	{
		DAMAGE_TYPE_NONE,
		DAMAGE_TYPE_REBOUND,
		DAMAGE_TYPE_VA,
		DAMAGE_TYPE_PARRY
	}
}
