/*AnimationCurv 接口，逻辑层使用*/

public enum AnimationCurveEnum
{
    /// <summary>
    /// These values are used as indexes into timing curves, so renumbering them changes which curve
    /// each category reads.
    /// </summary>
    PLAY = 0,           //玩家和关联物(如骑乘)的播放时间
    MONSTER = 1,        //怪物的初始播放时间
    Drag = 2,
    Beauty = 3,        //镜子的默认关卡动画
    VACRA = 4,
}
