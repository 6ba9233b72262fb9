/// <summary>
/// How long an effect the client plays for a skill lives, as the effect-destroy type that
/// RuleProtocolProcessor.AppendEffect takes.
/// </summary>
public static class ClientEffectLifeTypes
{
    /// <summary>Until the skill's rule ends.</summary>
    public const int Skill = (int)EFFECT_DESTORY_TYPE.EFFECT_DESTORY_TYPE_RULE;
}
