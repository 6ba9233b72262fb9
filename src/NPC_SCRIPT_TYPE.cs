/// <summary>
/// What an NPC's config Script makes of it.
/// </summary>
public enum NPC_SCRIPT_TYPE
{
    NPC_SCRIPT_NONE,
    /// <summary>Script "AttackNpc": an ordinary monster.</summary>
    ATTACK_NPC_COMMON,
}
