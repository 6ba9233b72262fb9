/*
 * Two effect alert shape kinds, with RECT as zero and CIRCLE as one.
 */
namespace Info
{
	public enum EXE_EFFECT_ALERT_COM_TYPE
	{
		ENUM_EFFECT_ALERT_COM_RECT,
		ENUM_EFFECT_ALERT_COM_CIRCLE
	}
}
