/*
 * Three set-color targets numbered from one, so zero matches no member.
 */
namespace Info
{
	public enum EXE_SET_COLOR_TYPE
	{
		EXE_SET_COLOR_TYPE_WEAPON = 1,
		EXE_SET_COLOR_TYPE_ENTITY,
		EXE_SET_COLOR_TYPE_BOTH
	}
}
