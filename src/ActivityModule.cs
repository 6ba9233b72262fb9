/*活动Manger接口，逻辑层使用*/
public delegate void ActivityCheckUpdateDelegate(bool isNeedUpdate);
public delegate void ActivityUpdateErrorDelegate();
public delegate void ActivityUpdateStateDelegate();

/// <summary>
/// Kinds of activity change reported through ActivityUpdateCallBack; the values are numbered
/// implicitly from 0 in declaration order.
/// </summary>
public enum ActivityUpdateType
{
    ActivityUpdateType_Add,                    // 请求添加活动
    ActivityUpdateType_Delete,                 // 请求删除活动
    ActivityUpdateType_Update,                 // 请求更新活动
    ActivityUpdateType_Gift_Suc,               // 请求领取奖励成功
}

/// <summary>
/// Handlers receive the change kind together with the activity object and its integer id.
/// </summary>
public delegate void ActivityUpdateCallBack(ActivityUpdateType updateType, INewActvity activity, int activityId);
