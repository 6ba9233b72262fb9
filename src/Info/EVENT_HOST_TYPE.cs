/*
 * Five event host kinds, valued zero through four in declared order.
 */
namespace Info
{
	public enum EVENT_HOST_TYPE
	{
		EVENT_HOST_PLAYER,
		EVENT_HOST_SCENE,
		EVENT_HOST_PUB,
		EVENT_HOST_CLONE,
		EVENT_HOST_GROUP
	}
}
