/// <summary>
/// Small questions about entities.
/// </summary>
public static class BaseEntityUtil
{
    public static bool IsMainPlayer(BaseEntity entity)
    {
        return EntityManager.IsMainPlayer(entity);
    }

    /// <summary>
    /// An NPC whose "Script" is "AttackNpc" is an ordinary monster; any other entity is none.
    /// </summary>
    public static NPC_SCRIPT_TYPE GetNpcScriptType(this BaseEntity entity)
    {
        string script = entity.NetObject.GetProperty<string>("Script", string.Empty);
        return script == "AttackNpc" ? NPC_SCRIPT_TYPE.ATTACK_NPC_COMMON : NPC_SCRIPT_TYPE.NPC_SCRIPT_NONE;
    }
}
