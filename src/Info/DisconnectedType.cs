/*
 * Three disconnect kinds, and DisconnectedTypeNone is zero, the default value.
 */
namespace Info
{
	public enum DisconnectedType
	{
		DisconnectedTypeNone,
		DisconnectedTypeChangeAccount,
		DisconnectedTypeKuaFu
	}
}
