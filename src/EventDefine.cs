/// <summary>
/// Kind of an instance (clone) event, the "EventDefine" number of its rule.
/// </summary>
public enum EventDefine
{
    None = 0,
    HeroChallenge = 1,
    PaoXiao = 2,
    SheiYuPVP = 3,
    PVP_ARENA = 4,
    Trial = 5,
    GrardEntrance = 6,
    NanTian = 7,
}
