/// <summary>
/// Command definitions shared with the server.
/// </summary>
public class NetCommand
{
    /// <summary>Keys of the "type:value" pairs in a role's RoleParams.</summary>
    public enum COMMAND_PLAYERKEY_DEF
    {
        /// <summary>The role's class.</summary>
        PLAYERKEY_KEY_0 = 0,
    }
}
