/// <summary>
/// Defines the kinds of recorded behavior buffer (horse and skill variants), and in
/// BehaviorBufferSkillEnum the skill stages from None to End.
/// </summary>
public enum BehaviorBufferType
{
    BehaviorBufferTypeHorse,
    BehaviorBufferTypeNormalSkill,
    BehaviorBufferTypeSkillClick,
    BehaviorBufferTypeSkillAngle,
    BehaviorBufferTypeSkillPosition,
    BehaviorBufferTypeSkillRevenge,
}

public enum BehaviorBufferSkillEnum
{
    None,
    CheckTarget,
    Start,
    Moving,
    Rush,
    UseSkill,
    End,
}
