/*
 * Two effect alert placement kinds, with BIND as zero and POSITION as one.
 */
namespace Info
{
	public enum EXE_EFFECT_ALERT_TYPE
	{
		ENUM_EFFECT_ALERT_BIND,
		ENUM_EFFECT_ALERT_POSITION
	}
}
