using UnityEngine;

//技能操作类型
public enum SkillOperationType
{
    /// <summary>
    /// 0, click to run at once, is also the default of an unset value.
    /// </summary>
    SkillOperationTypeClick = 0, //点击技能按钮立即执行
    SkillOperationTypeJoys = 1, //点击技能按钮进入Joys模式
    SkillOperationTypeJoysCancel = 2, //Joys按钮模式可取消操作 //废弃
    SkillOperationJoySCancelPosition = 3, //可取消Joys操作（转向,无光环）
    SkillOperationJoySCancelRectangle = 4, //可取消Joys操作（方向,有光环）
}

//技能战斗类型
public enum SkillFightType
{
    SkillFightTypeBaleful = 0,//有害技能
    SkillFightTypeHelpful,//有益技能
}
