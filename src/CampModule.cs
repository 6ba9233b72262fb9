/// <summary>
/// These members name the columns of a camp relation record, with implicit values 0 to 3.
/// </summary>
public enum CAMP_RELATION_REC
{
    // 查找的key值
    CAMP_RELATION_KEY,
    // 阵营
    CAMP_RELATION_SELF,
    // 目标阵营
    CAMP_RELATION_TARGET,
    // 阵营关系
    CAMP_RELATION_TYPE,
}

public enum CAMP_TYPE
{
    // 敌方阵营
    CAMP_NPC_ENEMY = 0,
    // 玩家阵营，即自己
    CAMP_PLAYER = 1,
    // 友方阵营
    CAMP_NPC_FRIEND = 2,
    // 中立阵营
    CAMP_NPC_NEUTRALITY = 3,
    // 红蓝对抗类战场
    CAMP_NPC_RED = 4,    // 红方
    /// <summary>
    /// Camp values are explicit, so they stay fixed if members are reordered.
    /// </summary>
    CAMP_NPC_BLUE = 5,   // 蓝方
}

public enum CAMP_RELATION
{
    /// <summary>
    /// The value -1 sits outside the relation values from 0, so it can mark that no relation was
    /// found.
    /// </summary>
    CAMP_RELATION_NONE = -1,
    // 敌对
    CAMP_RELATION_ENEMY = 0,
    // 友好
    CAMP_RELATION_FRIEND = 1,
    // 中立
    CAMP_RELATION_NEUTRALITY = 2,
}
