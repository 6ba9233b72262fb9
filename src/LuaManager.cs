/// <summary>
/// The xLua script host. No Lua hot-fix scripts ship with this client, so it only exists.
/// </summary>
public class LuaManager : MonoBehaviourSingleton<LuaManager>
{
}
