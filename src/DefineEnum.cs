/*
 * Gives names to the integer codes of server-sent messages, server action kinds, task types and
 * subtypes, task lines, team record fields, tip positions and a few UI choices, and groups
 * UnityEngine.UI.Text references into three serializable structs for the Inspector. Most enum
 * members carry explicit values, so their numbers stay fixed when members are added or moved, and
 * gaps in a range are simply codes with no name. Nothing here holds state or needs a call order.
 * The using directive supplies the Space attribute used inside the structs.
 */
using UnityEngine;

//服务端发送自定义消息
public enum SERVER_CUSTOM_MESSAGE_ENUM
{
    //////////////////////////////////////////////////////////////////////////
    ///////////////////////////以下是与逻辑控制相关的消息/////////////////////
    //移动
    SERVER_CUSTOMMSG_MOVE = 10,
    //强制移动
    SERVER_CUSTOMMSG_RELOCATE = 11,
    //旋转
    SERVER_CUSTOMMSG_ROTATE = 12,
    //系统信息
    SERVER_CUSTOMMSG_SYSINFO = 13,
    //开始读条
    SERVER_CUSTOMMSG_BEGIN_CURSE = 14,
    //结束读条
    SERVER_CUSTOMMSG_END_CURSE = 15,

    //扩展系统信息，16位int类型+string类型
    SERVER_CUSTOMMSG_SYSINFO_EX = 19,

    //服务器通知客户端，输出CLIENT调试信息
    SERVER_CUSTOMMSG_CLIENT_DEBUG = 20,

    //服务器通知客户端打开任务提交窗口
    SERVER_CUSTOMMSG_OPEN_TASK_SUBMIT_WINDOW = 21,
    SERVER_CUSTOMMSG_TASK_TRANSMIT_RESULT = 22,
    //服务器通知客户端显示任务完成提交
    SERVER_CUSTOMMSG_SHOW_TASK_COMPLETE_WINDOW = 23,

    //服务器通知客户端打开任务接取窗口
    SERVER_CUSTOMMSG_OPEN_TASK_ACCEPT_WINDOW = 24,

    //服务器通知客户端打开任务完成提交窗口
    SERVER_CUSTOMMSG_OPEN_TASK_COMPLETE_WINDOW = 25,
    //任务链表信息
    SERVER_CUSTOMMSG_TASK_CAN_ACCEPT_LIST = 26,
    SERVER_CUSTOMMSG_SEND_CUR_TASK_LIST = 27,

    //服务器通知客户端接取任务成功
    SERVER_CUSTOMMSG_TASK_ACCEPT_SUCCESS = 29,
    //服务器通知客户端完成任务成功
    SERVER_CUSTOMMSG_TASK_COMPLETE_SUCCESS = 30,
    //服务器通知客户端，任务任务目标已完成
    SERVER_CUSTOMMSG_TASK_TARGETS_FINISH = 31,
    //服务器通知客户端，任务任务目标继续进行
    SERVER_CUSTOMMSG_TASK_TARGETS_CONTINUE = 32,
    //服务器通知客户端，放弃任务成功
    SERVER_CUSTOMMSG_TASK_GIVEUP_SUCCESS = 33,

    //服务器通用工会模块
    SERVER_CUSTOMMSG_GUILD = 34,
    /// <summary>
    /// The codes jump from 34 to 45 and then to 50, and the numbers in between have no member here.
    /// Casting such a number to this enum does not throw; it just yields an unnamed value.
    /// </summary>
    SERVER_CUSTOMMSG_GUILD_BOSS_INFO = 45,
    SERVER_CUSTOMMSG_GROWTH_OBJECT_UPGRADE_RESULT = 50,

    //成就系统的消息
    SERVER_CUSTOMMSG_VIRTUAL_RECORD_ADD = 60,
    SERVER_CUSTOMMSG_VIRTUAL_RECORD_CLEAR = 61,
    SERVER_CUSTOMMSG_VIRTUAL_RECORD_FINISH = 62,

    //播放技能动作
    SERVER_CUSTOMMSG_PLAY_SKILL_ACTION = 100,

    //停止技能动作
    SERVER_CUSTOMMSG_STOP_SKILL_ACTION = 101,

    //队伍创建
    SERVER_CUSTOMMSG_TEAM_CREATE = 151,
    //队伍加入
    SERVER_CUSTOMMSG_TEAM_JOIN = 152,
    //队伍退出
    SERVER_CUSTOMMSG_TEAM_LEAVE = 153,
    //队伍解散
    SERVER_CUSTOMMSG_TEAM_DISBAND = 154,
    //队伍申请
    SERVER_CUSTOMMSG_TEAM_REQUEST = 155,
    //队伍剔除
    CLIENT_CUSTOMMSG_TEAM_KICKOUT = 156,
    //开始招募
    SERVER_CUSTOMMSG_TEAM_RECRUIT_START = 157,
    //招募结束
    SERVER_CUSTOMMSG_TEAM_RECRUIT_FINISH = 158,
    //开始匹配
    SERVER_CUSTOMMSG_TEAM_MATCH_START = 159,
    //匹配结束
    SERVER_CUSTOMMSG_TEAM_MATCH_FINISH = 160,
    //设立立即招募属性
    SERVER_CUSTOMMSG_TEAM_SET_IMMEDIATELY = 161,

    //////////////////////////////////////////////////////////////////////////
    //以下是动作序列的回放消息
    SERVER_CUSTOMMSG_RULE_HEAD_BEGINE = 200,//回合头部消息开始标志//技能表现序列包-开始
    /// <summary>
    /// Codes 201 through 211 sit strictly between the begin marker 200 and the end marker 212, so a
    /// value v with 200 &lt; v &lt; 212 falls inside the skill sequence bracket. A code added to
    /// this group outside that span falls outside the bracket.
    /// </summary>
    SERVER_CUSTOMMSG_SKILL_BEGIN = 201,//技能开始
    SERVER_CUSTOMMSG_SKILL_END = 202,//技能结束
    SERVER_CUSTOMMSG_BUFFER_END = 203,//BUFFER结束
    SERVER_CUSTOMMSG_PASSIVE_BEGIN = 204,//被动开始
    SERVER_CUSTOMMSG_PASSIVE_END = 205,//被动结束
    SERVER_CUSTOMMSG_FLOW_ACTION = 206,//轨迹
    SERVER_CUSTOMMSG_FLOW_HIT = 207,//FlowHit
    SERVER_CUSTOMMSG_FLOW_LEAD = 208,//FlowLead
    SERVER_CUSTOMMSG_FLOW_TIME = 209,//FlowTime
    SERVER_CUSTOMMSG_FLOW_RUSH = 210,//FlowRush
    SERVER_CUSTOMMSG_RULE_SEND = 211,//逻辑
    SERVER_CUSTOMMSG_RULE_HEAD_END = 212,//回合头部消息结束标志//技能表现序列包-结束

    /// <summary>
    /// Codes from 220 upward lie above the end marker 212, so they are outside the begin/end
    /// bracket even though they also concern skills.
    /// </summary>
    SERVER_CUSTOMMSG_SKILL_MISS = 220,//闪避
    SERVER_CUSTOMMSG_SKILL_DIZZ = 221,//眩晕
    SERVER_CUSTOMMSG_BUTTLE_POSITION = 222,//强制移动，用在击退类型的技能
    SERVER_CUSTOMMSG_BUTTLE_TARGET = 223,//强制移动
    SERVER_CUSTOMMSG_BUTTLE_REMOVE = 224,//传送死亡
    SERVER_CUSTOMMSG_BUTTLE_DONT_MOVE = 225,

    SERVER_CUSTOMMSG_SKILL_ERROR = 240,//技能解析错误

    //事件消息
    SERVER_CUSTOMMSG_EFFECT_BIND_PLAYER = 241,//效果绑定在玩家身上
    SERVER_CUSTOMMSG_EFFECT_POSITION = 242,//效果绑定在场景
    SERVER_CUSTOMMSG_AUDIO_BIND_PLAYER = 243,//声音绑定在玩家身上
    SERVER_CUSTOMMSG_AUDIO_POSITION = 244,//声音绑定在场景
    SERVER_CUSTOMMSG_CAMERA_SHAKE = 245,//相机震动

    SERVER_CUSTOMMSG_BE_BIND_PLAYER = 246,//绑定
    SERVER_CUSTOMMSG_UN_BE_BIND_PLAYER = 247,//解除绑定

    //开始执行
    SERVER_CUSTOMMSG_RUNNING_EXECUTE_ONLY = 248,

    //人数统计
    SERVER_CUSTOMMSG_KILL_ENTITY = 260,//杀死Entity

    SERVER_CUSTOMMSG_SPRING_OUT_RANGE = 261,//弹出屏幕

    SERVER_CUSTOMMSG_ADD_HP = 262,//加血

    SERVER_CUSTOMMSG_ADD_MP = 263,//加蓝

    // 战役副本
    SERVER_CUSTOMMSG_GET_ITEM = 301,
    SERVER_CUSTOMMSG_SEND_SERVER_TIME = 302,
    SERVER_CUSTOMMSG_GIFT = 303,

    SERVER_CUSTOMMSG_CLONE_SHOW_BEGIN_TIME = 312,//显示开场剧情时间
    SERVER_CUSTOM_ADVANCE_ACCOUNT = 313,    // 挑战计数
    SERVER_CUSTOMMSG_CLONE_END = 314,//结束战斗
    SERVER_CUSTOMMSG_CLONE_FINISH_TIME = 315,//副本时限倒计时
    SERVER_CUSTOMMSG_CLONE_TEAM_RESULT = 316,//创建结果
    SERVER_CUSTOMMSG_CLONE_TEAM_CONFIRM_INFO = 317,//副本组队确认信息
    SERVER_CUSTOMMSG_SCENE_EVENT = 319,//场景触发boss

    SERVER_CUSTOMMSG_CLONE_INSPIRE_RESULT = 320, //副本鼓舞结果

    // 系统
    SERVER_CUSTOMMSG_WING_REFINE_COMPLETE  = 324,   //翅膀洗练完成
    SERVER_CUSTOMMSG_WING_COMPOUND_RESULT  = 325,   //羽毛合成结果

    // 符文
    SERVER_CUSTOMMSG_RUNE_RESOLVE_SUCCEED = 355, // 分解符文成功

    // 系统升级
    SERVER_CUSTOMMSG_MS_UPGRADE_RESULT = 356, // 御灵装备升级
    SERVER_CUSTOMMSG_MOUNT_UPGRADE_RESULT = 357, // 坐骑升级
    SERVER_CUSTOMMSG_SOUL_UPGRADE_RESULT = 360, // 天赋升级

    // 登录时服务器发送相关TOP10
    SERVER_CUSTOMMSG_SEND_LEVEL_TOP = 380,
    /// <summary>
    /// The six ranking lists take the consecutive codes 380 to 385, so the list kind is the offset
    /// from 380. For example, 383 minus 380 is 3, the fourth list, the pet one.
    /// </summary>
    SERVER_CUSTOMMSG_SEND_FIGHT_POWER_TOP = 381,
    SERVER_CUSTOMMSG_SEND_BEAUTY_TOP = 382,
    SERVER_CUSTOMMSG_SEND_CUTE_PET_TOP = 383,
    SERVER_CUSTOMMSG_SEND_MOUNT_TOP = 384,
    SERVER_CUSTOMMSG_SEND_RUNE_PAGODA_TOP = 385,

    //刷新吃鸡积分
    SERVER_CUSTOMMSG_PUBG_POINT = 386,

    SERVER_CUSTOMMSG_BOSS_COUNT_DOWN = 400, // 吃鸡活动，毒圈收缩
    SERVER_CUSTOMMSG_WORLD_BOSS_INFO = 401, // 世界boss信息刷新

    SERVER_CUSTOMMSG_BOSS_CLONE_INFO = 402, // boss战役信息刷新
    SERVER_CUSTOMMSG_BOSS_INTERVAL = 403, // boss战役倒计时

    SERVER_CUSTOMMSG_OPEN_FANTASY_KONGFU = 405, // 服务器同意解锁梦居
    SERVER_CUSTOMMSG_UPGRADE_FANTASY_KONGFU = 406, // 服务器同意升级梦居
    SERVER_CUSTOMMSG_SOUTH_RECORD = 408, // 南昌血战战绩

    SERVER_CUSTOMMSG_CUT_SCENES = 521, //穿场剧情播放
    SERVER_CUSTOMMSG_SWEEP_RESULT = 522, //副本扫荡里程碑

    SERVER_CUSTOMMSG_PICKUP_ITEM_LIST = 530, //掉落拾取列表
    SERVER_CUSTOMMSG_DEL_PICKUP_ITEM_ = 531, //删除拾取列表
    SERVER_CUSTOMMSG_PICKUP_ITEM_SUCCESS = 532, //拾取成功
    SERVER_CUSTOMMSG_GIVEUP_PICKUP_ITEM = 533, //放弃拾取成功
    SERVER_CUSTOMMSG_ACTIVE_REWARD_SUCCESS = 534, //活动领取奖励
    SERVER_CUSTOMMSG_RELIVE = 535, //复活
    /// <summary>
    /// Question-bank codes fill the consecutive block 536 to 541. Start (538) is numbered above
    /// result (536), so no order of events should be read from the numbers.
    /// </summary>
    SERVER_QUESTION_RESULT       = 536, // 题库答对题目数
    SERVER_QUESTION_REFRESH      = 537, // 题库刷新
    SERVER_QUESTION_START        = 538, // 题库开始
    SERVER_QUESTION_FINISH       = 539, // 题库结束
    SERVER_QUESTION_PRIZE        = 540, // 题库奖励
    SERVER_QUESTION_ANSWER_RESPONCE = 541, //题目答复
    SERVER_STEP_CARD_RESPONSE = 554, // 活动步步抽卡 步骤响应
    /// <summary>
    /// Declaration order is not numeric order here, since 548 sits between 554 and 555.
    /// Enum.GetValues returns members sorted by value, so 548 comes out before 554 there.
    /// </summary>
    CLIENT_CUSTOMMSG_GOOGLE_DELIVERY = 548, // 谷歌后台支付
    SERVER_DRAW_CARD_RESULT      = 555, // 活动步步抽卡 抽卡结果
    SERVER_DRAW_CARD_RESULT_ERROR = 556, // 活动步步抽卡 抽卡失败
    SERVER_STEP_CARD_PRIZE       = 557, // 步步抽卡 领取奖励
    SERVER_STEP_CARD_FINISH      = 558, // 步步抽卡 全部结束
    SERVER_STEP_CARD_SUCCESS     = 559, // 步步抽卡 继续响应
    SERVER_CLIENT_EVENT_RAISE_ERROR = 560,//服务器强制客户端做事件完成
    SERVER_CLIENT_OPEN_TRANSFER_PROFESSION_PANEL = 561, // 服务器发消息给客户端打开职业转换面板
    SERVER_CLIENT_TRANSFER_PROFESSION_COMPLETE = 562, // 服务器发消息给客户端 职业转换界面已完成
    SERVER_CUSTOMMSG_TRADE_MSG = 570, // 交易物信息
    SERVER_CUSTOM_GET_APDIX_SUCCESS = 575, //  兑换码兑换成功
    SERVER_CUSTOMMSG_ADD_EXP = 580,

    // 新运营活动
    SERVER_CUSTOMMSG_NEW_ACTIVITY_OPEN = 608, // 新活动开放
    SERVER_CUSTOMMSG_NEW_ACTIVITY_CLOSE = 609, // 新活动关闭
    SERVER_CUSTOMMSG_NEW_ACTIVITY_GIFT_SUC = 610, // 发送赠送礼物成功通知
    SERVER_CUSTOMMSG_NEW_ACTIVITY_VERSION = 612, // 活动版本号
    SERVER_CUSTOMMSG_NEW_ACTIVITY_NOTE_REF = 614, // 公告更新
    SERVER_CUSTOMMSG_NEW_ACTIVITY_RANK_REF = 615, // 榜单信息更新
    SERVER_CUSTOMMSG_NEW_ACTIVITY_LOTTERY_ITEM = 616, // 抽卡得物品
    SERVER_CUSTOMMSG_NEW_ACTIVITY_GET_ITEM = 617, // 客户端得物品
    SERVER_CUSTOMMSG_NEW_ACTIVITY_GF_BUY_NUMBER = 619, // 步步抽卡每日购买剩余

    SERVER_CUSTOMMSG_ITEM_TREASURE_GET_ITEM = 625, // 天降宝箱得物品
    SERVER_CUSTOMMSG_RUNE_TREASURE_GET_ITEM = 626, // 天降宝箱得符文
    SERVER_CUSTOMMSG_SHOP_TREASURE_GET_ITEM = 627, // 天降宝箱得普通商店
    /// <summary>
    /// This member lacks the SERVER_CUSTOMMSG prefix but is still a code of this enum, with value
    /// 686.
    /// </summary>
    COMMAND_CLONE_ADVANCED                  = 686, // 进阶玩法命令

    SERVER_CUSTOMMSG_BATTLE_PERSON_COUNT = 701, //战斗力百分比

    // 商店
    SERVER_CUSTOMMSG_STORE_BUY = 702,
    SERVER_CUSTOMMSG_CHECK_HOT_SELL = 703, //货币类型
    SERVER_CUSTOMMSG_SUISHEN_STORE_BUY = 704,

    // 聊天相关
    SERVER_CUSTOMMSG_CHAT_CHECK_INFO = 710,
    SERVER_CUSTOMMSG_CHAT = 711,
    SERVER_CUSTOMMSG_CHECK_CHAT_WORLD = 712,
    SERVER_CUSTOMMSG_CHECK_CHAT_GUILD = 713,
    SERVER_CUSTOMMSG_CLEAR_CHAT_WORLD = 714,

    // 寻找玩家
    SERVER_CUSTOMMSG_AROUND_PLAYER_RESULT = 720,
    SERVER_CUSTOMMSG_ACK_ENEMY_STATE = 721, //位置消息
    SERVER_CUSTOMMSG_ACK_BASE_INFO = 722, //位置消息
    SERVER_CUSTOMMSG_SEARCH_RESULT = 723,	//搜索结果

    SERVER_CUSTOMMSG_COMPOUND_TICKET = 725, // 合成物品结果	
    SERVER_CUSTOMMSG_COMPOUND_GEMS		 = 726, // 宝石传输	
    SERVER_CUSTOMMSG_COMPOUND_SOULS 	 = 727, // 天赋传输
    SERVER_CUSTOMMSG_COMPOUND_EQUIPS   = 728, // 装备传输

    // 处理挂机部分
    SERVER_CUSTOMMSG_OFFLINE_GET_EXP = 729,
    SERVER_CUSTOMMSG_OFFLINE_GET_EXP_COMPLETE = 730,

    SERVER_CUSTOMMSG_PUBG_AROUND_PLAYERS = 733,//发送周围玩家位置
    SERVER_CUSTOMMSG_KILL_PLAYERS = 734,//发送被击杀玩家名字列表
    SERVER_CUSTOMMSG_REF_BRON		 = 735,	// 刷新出生点
    SERVER_CUSTOMMSG_PUBG_GM		 = 736,	// gm 吃鸡指令
};

//服务器发送的类型
public enum ServerActionType : byte
{
    /// <summary>
    /// Invalid is 0, so a default ServerActionType, such as an unset field or a zero byte cast to
    /// this type, comes out as Invalid. The byte base type limits values to 0 through 255.
    /// </summary>
    Invalid = 0, //非法行为
    Hitback = 1, //击退
    HitOut = 2, //击飞
    Rush = 3, //冲锋
    Trajecotry = 4, //轨迹运动
    Pull = 5, //拉近
    Fly = 6, //飞行，用在客户端自由飞行。玩家如果会飞
}

//任务类型定义
enum TaskType
{
    /// <summary>
    /// OTHER is 0, the value of any TaskType field that was never set.
    /// </summary>
    TASKTYPE_OTHER = 0,    //无类型，内部使用

    TASKTYPE_HUNT = 1,    //打怪类型
    TASKTYPE_COLLECT = 2,    //收集类型
    TASKTYPE_INTERACTIVE = 3,    //交互类型
    TASKTYPE_CUSTOM = 4,    //自定义类型

    /// <summary>
    /// MAX is one above the last real type, 4, so a bound i &lt; TASKTYPE_MAX runs over 0 to 4 and
    /// covers five values including OTHER.
    /// </summary>
    TASKTYPE_MAX = 5,
}

//任务交互子类型定义
enum TaskSubType
{
    /// <summary>
    /// Subtype numbers restart in each group: TALK and FINISH_CLONE are both 1, and LETTER and
    /// CJG_FIGHT are both 2. A subtype value therefore only has meaning together with its TaskType,
    /// and Enum.ToString on 1 may return either name.
    /// </summary>
    TASKSUBTYPE_OTHER = 0,    //无类型，内部使用

    // 交互
    TASKSUBTYPE_INTERACTIVE_TALK = 1,    // 交谈类型
    TASKSUBTYPE_INTERACTIVE_LETTER = 2,    // 书信类型
    /// <summary>
    /// INTERACTIVE_MAX, at 3, is one past LETTER, the last interactive subtype.
    /// </summary>
    TASKSUBTYPE_INTERACTIVE_MAX = 3,

    // 自定义
    TASKSUBTYPE_CUSTOM_FINISH_CLONE = 1,    // 通关副本类型
    TASKSUBTYPE_CUSTOM_CJG_FIGHT = 2, // 挑战程客购
    /// <summary>
    /// Custom subtypes skip 3 and 4, so CUSTOM_MAX at 6 is one past the highest custom value, 5. It
    /// is not a count, since there are only three custom subtypes.
    /// </summary>
    TASKSUBTYPE_CUSTOM_RECEIVE_REWARDS = 5,    // 领取奖励类型
    TASKSUBTYPE_CUSTOM_MAX = 6,
}

/// <summary>
/// OTHER at 0 marks an invalid line and is the default of an unset field; values 1 to 6 are the
/// real line kinds.
/// </summary>
public enum TaskLineType
{
    TASK_LINE_OTHER = 0, // 无效
    TASK_LINE_MAINLINE = 1, // 主线
    TASK_LINE_BRANCHLINE = 2, // 支线
    TASK_LINE_BRANCHLOOPLINE = 3, // 支线循环
    TASK_LINE_GUILDLINE = 4, // 公会
    TASK_LINE_BOUNTYLINE = 5, // 悬赏
    TASK_LINE_TRANSFERLINE = 6, // 转职
}

// 宝箱类型
public enum TreasureType { Item, Rune }

/// <summary>
/// These members have no explicit values, so they number 0 to 4 in declaration order and
/// ShowTypeHand is the default. Reordering them changes their numbers.
/// </summary>
internal enum ShowTypeEnum { ShowTypeHand, ShowTypeSelected, ShowTypeArrow, ShowTypeDialogue, ShowTypeModel }

/// <summary>
/// Serializable lets Unity save this struct and show its fields in the Inspector when it is a field
/// of a serialized component. Each Text reference is then assigned there, and one left empty
/// compares equal to null at runtime.
/// </summary>
[System.Serializable]
public struct UIText
{
    public UnityEngine.UI.Text friendText;
    public UnityEngine.UI.Text shopText;

    /// <summary>
    /// Space only adds a visual gap above the next field in the Inspector; it does not change how
    /// the fields are stored.
    /// </summary>
    [Space]
    public UnityEngine.UI.Text mode0;
    public UnityEngine.UI.Text mode1;
    public UnityEngine.UI.Text mode2;
    public UnityEngine.UI.Text mode3;

    [Space]
    public UnityEngine.UI.Text auto;
    public UnityEngine.UI.Text allMode1;
    public UnityEngine.UI.Text allMode2;
    public UnityEngine.UI.Text allMode3;

    [Space]
    public UnityEngine.UI.Text setting;
    public UnityEngine.UI.Text goText;
    public UnityEngine.UI.Text okText;
}
// 设置界面
[System.Serializable]
public struct SetttingText
{
    public UnityEngine.UI.Text testText;
    [Space]
    public UnityEngine.UI.Text voiceText;
    public UnityEngine.UI.Text musicText;
    public UnityEngine.UI.Text soundText;

    [Space]
    public UnityEngine.UI.Text performanceText;
    public UnityEngine.UI.Text tallText;
    public UnityEngine.UI.Text centreText;
    public UnityEngine.UI.Text lowText;

    [Space]
    public UnityEngine.UI.Text qieHuan2Text;
    public UnityEngine.UI.Text qieHuan3Text;

}

// 点击技能按钮后再次确认界面
[System.Serializable]
public struct TextInfo
{
    /// <summary>
    /// Copying a TextInfo value copies the references, not the Text components, so a copy still
    /// drives the same on-screen labels.
    /// </summary>
    public UnityEngine.UI.Text oneText;
    public UnityEngine.UI.Text oneMes;
    public UnityEngine.UI.Text oneCoin;
    public UnityEngine.UI.Text onePlayer;
    public UnityEngine.UI.Text oneText2;

    [Space]
    public UnityEngine.UI.Text teamText;
    public UnityEngine.UI.Text teamMes;
    public UnityEngine.UI.Text teamCoin;
    public UnityEngine.UI.Text teamPlayer;
    public UnityEngine.UI.Text teamPlayer2;

    public UnityEngine.UI.Text teamPlayer3;
    public UnityEngine.UI.Text teamPlayer4;
    public UnityEngine.UI.Text teamText2;
    public UnityEngine.UI.Text closeText;
}

//标记枚举
internal enum TEAM_REC
{
    /// <summary>
    /// Values run without gaps from 0 to 19, so there are 20 members and the highest is 19; a
    /// member added after PUBGRANK would take 20.
    /// </summary>
    TEAM_REC_RGUID = 0, //unique_id类型 玩家在数据库中的唯一标示
    TEAM_REC_NAME = 1, //WideStr类型 玩家昵称码
    TEAM_REC_ROLE_KEY = 2, //int类型 职业Key
    TEAM_REC_LEVEL = 3, //int类型 等级
    TEAM_REC_STATUS = 4, //int类型 校验码
    TEAM_REC_SCENE = 5, //WideStr类型 所在场景
    TEAM_REC_PROF = 6, //int类型 当前职业
    TEAM_REC_TRANSFER = 7, //int类型 职业Type
    TEAM_REC_VIP = 8, //int类型 Vip等级
    TEAM_REC_MAIN_SCENE = 9, //int类型 SceneID
    TEAM_REC_MAX_HP = 10, //int类型 MaxHigh,MaxLow
    TEAM_REC_CUR_HP = 11, //int类型 CurHigh,CurLow
    TEAM_REC_PHOTO = 12, //int类型 头像
    TEAM_REC_POSITIONX = 13, //float类型 positionx
    TEAM_REC_POSITIONY = 14, //float类型 positiony
    TEAM_REC_POSITIONZ = 15, //float类型 positionz
    TEAM_REC_ORIENT = 16, //float类型 orient
    TEAM_REC_KILLNUM = 17, //吃鸡杀敌数
    TEAM_REC_ISREADY = 18,  //是否准备完毕

    TEAM_REC_PUBGRANK = 19, //吃鸡排名
};

public enum TIP_POS
{
    /// <summary>
    /// Only TIP_RIGHT has an explicit value, 1, so TIP_LEFT is 2 and TIP_DOWN is 3.
    /// default(TIP_POS) is 0, which names no member.
    /// </summary>
    TIP_RIGHT = 1,
    TIP_LEFT,
    TIP_DOWN
};
