/*
 * Internal object types, and every nonzero value is a distinct power of two.
 */
namespace Info
{
	internal enum E_OBJ_TYPE
	{
		E_OBJ_NULL,
		E_OBJ_SCENE,
		E_OBJ_ROLE,
		E_OBJ_ACTIVE = 4,
		E_OBJ_PASSIVE = 8,
		E_OBJ_ASSIST = 16,
		E_OBJ_CONTAINER = 32
	}
}
