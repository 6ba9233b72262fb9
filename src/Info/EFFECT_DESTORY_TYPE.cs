/*
 * Three destroy types numbered from one, so zero matches no member.
 */
namespace Info
{
	public enum EFFECT_DESTORY_TYPE
	{
		EFFECT_DESTORY_TYPE_NONE = 1,
		EFFECT_DESTORY_TYPE_FLOW,
		EFFECT_DESTORY_TYPE_RULE
	}
}
