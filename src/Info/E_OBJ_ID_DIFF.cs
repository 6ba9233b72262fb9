/*
 * Four object ID kinds, valued zero to three in declared order.
 */
namespace Info
{
	public enum E_OBJ_ID_DIFF
	{
		E_ID_OBJ_IN_SCENE,
		E_ID_OBJ_IN_VIEW,
		E_ID_SCENE,
		E_ID_VIEWPORT
	}
}
