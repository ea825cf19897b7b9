/*
 * Declares the shared callback delegates, the enums used as common codes and one small struct. The
 * EventCallback delegates share a name but take zero to four type arguments, so each is a distinct
 * type. Where an enum is stored or compared as a number, inserting or reordering implicitly
 * numbered members changes every later value.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public delegate void EventCallback();

public delegate void EventCallback<T>(T arg1);


public delegate void EventCallback<T1, T2>(T1 arg1, T2 arg2);


public delegate void EventCallback<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);


public delegate void EventCallback<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

/// <summary>
/// AM_MAX is one past the last module, so a loop from AM_WEAPON while below AM_MAX visits the five
/// values 1 through 5.
/// </summary>
public enum Achieve_Module : int
{
    AM_WEAPON = 1,
    AM_MAP = 2,
    AM_COMPETITION = 3,
    AM_CHALLENGE = 4,
    AM_CAREER = 5,//本职工作
    AM_MAX = 6
}

public enum Achieve_Type : int
{
    AT_NORMAL = 1,//普通成就
    AT_HAS_CHENGHAO = 2,//可以获取称号的
    AT_HAS_HEAD = 3,//可以获取头像的
    AT_TEAM = 4,//团队成就
}

public enum Achieve_Stat : int
{
    AS_UN_START = 0,//未达到成就开启
    AS_IN_PROGRESS = 1,//已经开启，未期充成就
    AS_UN_GET = 2, //已经完成，未领奖
    AS_GETTED = 3,//已经领奖
}

public enum ACCUMULATIVE_RECHARGE_STATE
{
    ACC_NOT_ENOUGH,
    ACC_HAS_GIFT,
    ACC_GETTED_GIFT
}

public enum ActionType
{
    NONE = 0,
    INPUT_KEY = 1,
    MOVE_MOUSE = 2,
    TOUCH = 3,
};

public enum AntiAddictionState
{
    NotPass = 0, //未通过
    Pass = 1, //通过
    NotCheck = 2 //未核查
}

public enum BuffType
{
    None,
    Effect,
    Stealth,
    Scale,
    BigHead
}

//人演示排序规则
public enum CORPS_MEMBER_SORT_COLS
{
    DEFAULT = 0,
    /// <summary>
    /// Value 1 is skipped, so numbering resumes here at 2: LVL_ASC is 3, WEEK_FIGHTING_DESC 4, and
    /// so on up to ONLINE_ASC at 10, with each descending column even and its ascending partner the
    /// next odd number.
    /// </summary>
    LVL_DESC = 2, //等级降序
    LVL_ASC,  //等级升序

    WEEK_FIGHTING_DESC,//周贡献降序（战海）
    WEEK_FIGHTING_ASC,//周贡献升序（战海）

    FIGHTING_DESC,//总贡献降序（战海）
    FIGHTING_ASC,//总贡献升序（战海）

    ONLINE_DESC,//在线时间降序（在线->离线）
    ONLINE_ASC,//在线时间升序（离线->在线）

}

public enum CORPS_SORT_ORDER
{
    DESC = 0,
    ASC
}

public enum ChannelTypeEnum
{
    none = 0,//大厅
    pvp = 1,//死斗
    match = 2,//天梯     
    stage = 3,//戒严
    custom = 4,//自定义
    survival = 5,//生存
    corpsmatch = 6,//8战队赛
    defend = 7,//血月
    corpsmatch_group = 8,//战队分组赛
    worldboss = 9,//世界boss
    stage_survival = 10,//玉门关
    legionwar = 11,//军团战
    boss4newer = 12,//新手第一关
};

/// <summary>
/// 点Buff类型
/// </summary>
public enum DotaBuffType
{
    /// <summary>
    /// PVP模式点BUFF 类型
    /// </summary>
    DotaBuff_PVP = 3,

    DotaBuff_BOSS_REVIVE = 4,  //BOSS对应的BUFF类型

    /// <summary>
    /// PVE is 6 although it is declared before CURE at 5; the explicit numbers, not the position,
    /// set each value.
    /// </summary>
    DotaBuff_PVE = 6,  //PVE，剿匪模式点BUFF 

    /// <summary>
    /// 医疗模式点BUFF 类型
    /// </summary>
    DotaBuff_CURE = 5,

    /// <summary>
    /// 没有Dota点BUFF
    /// </summary>
    DotaBuff_NONE = 0,
}

public enum ECorpsActiveUID
{
    LOTTERY = 0,
    SHOP = 1,
    GUARD_TASK = 2,
    COOPERATE_TASK = 3,
    SALARY = 4

}

public enum ELoadMode : int
{
    Resources = 0,
    AssetBundle = 1
}

public enum EResItemLoadState : int
{
    Wait = 0,
    Loading = 1,
    Completed = 2,
    Error = 3
}

/// <summary>
/// Members are numbered implicitly from None at 0 to All at 19, so inserting one shifts every later
/// value.
/// </summary>
public enum EResType : int
{
    None,
    Model,
    UIEffect,
    AnimatorController,
    Animation,
    Audio,
    Atlas,
    UI,
    RenderTexture,
    Texture,
    Text,
    Scene,
    Config,
    Font,
    Material,
    Shader,
    Battle,
    UIModel, Persistence, All
}


/// <summary>
/// Pvp 接入类型
/// </summary>
public enum EnumChannelNation
{
    /// <summary>
    /// Values start at 201, and 204 to 210 are unused before NATION_PC_WEB at 211.
    /// </summary>
    NATION_PHONE = 201,             //手机玩法
    RANK_NATION_PHONE = 202,        //手机天梯(废弃)
    RANK_NATION_PC_WEB = 203,       //PC端天梯       

    NATION_PC_WEB = 211             //PC端玩法
};
public enum EnumDivideType
{
    entertainment = 1,    //娱乐渠道
    athletics =   2     //竞技渠道
}

public enum EnumFrom
{
    BATTLERESULT = 0,//战斗结果，跳过武器页
    LOTTOTY = 1,//抽奖抽出武器，跳过武器页
    RECHARGE = 2,//武器碎片增加，指向商城
}

public enum EnumHeroCardType
{
    none = 0,
    normal = 1,
    super = 2,
    legend = 3
}

public enum EnumItemTag
{
    //武器
    EQUIP = 0,
    ACCESSORY,
    ARMOR,
    HELMET,
    BOOTS,
    GRENADE,
    DAGGER,
    FLASHBOMB,
    MACHINEGUN,
    PISTOL,
    RIFLE,
    RIFLEGRENADE,
    SHOTGUN,
    SNIPER,
    SUBMACHINE,
    PAW,
    OTHER,
    BULLET,
    WEAPON1,
    WEAPON2,
    BOM,
    SKILLWEAPON,

    //道具
    MATERIAL,
    /// <summary>
    /// Numbering runs on from EQUIP at 0 with no gaps, so MATERIAL above is 22, STRENGTHEN 23 and
    /// OBJECT 46.
    /// </summary>
    STRENGTHEN,

    MONEY,
    MEDAL,
    COIN,
    DIAMOND,
    CASH,
    CORPS_COIN,
    EVENTCOIN_001,

    EXP,

    CORPS,
    FIGHTING,//战斗货币

    DECORATION,
    HEAD,
    FACE,
    SHOULDER,
    WAIST,
    ITEM,

    RENAMECARD,//改名卡
    BUFFCARD,//Buff卡
    EVENT,

    AVATAR,
    ROLE,
    BOSS,

    OBJECT,
}

public enum EnumMoneyType
{
    /// <summary>
    /// NONE is 0, ALL 1, DIAMOND 2, COIN 3, on through ACTIVE_COIN at 9.
    /// </summary>
    NONE = 0, ALL, DIAMOND, COIN, MEDAL, CASH, CORPS_COIN, EVENTCOIN_002, NON_SALE,ACTIVE_COIN
};

public enum EnumPlatType
{
    other = 0,
    phone = 1,
    pc = 2,
}

/// <summary>
/// The numbers do not match EnumPlatType: pc is 3 here but 2 there.
/// </summary>
public enum EnumPlatform
{
    android = 0,
    ios,
    web,
    pc,
    other,
    common
}

public enum EnumSaveLog
{
    STAR_COMMENT = 0,//五星评论 
    WEIXIN_SHARE,//微信分享
    QQ_SHARE,//QQ分享
    WEIBO_SHARE,//微博分享
    EN_IOS_COMMENT,//ios评论 英文渠道
    RU_IOS_COMMENT,//ios评论 俄文渠道
    EN_AN_COMMENT,//安卓评论 英文 
    RU_AN_COMMENT,//安卓评论 俄文
}

public enum EnumSpeechStatus
{
    NONE = 0,
    INITIALIZING,
    INITIALIZED,
}

public enum EnumStarComment
{
    COMMENT = 0,//评论
    COMPLAINT,//吐槽
    NEXTTIME,//下次再说
}

public enum EnumTag
{
    LEGION_WAR_FIRST = 0,
}

public enum EnumWeixinShare
{
    FRIEND = 0,//朋友圈
    FRIENDLINE,//微信朋友
}

/// <summary>
/// Numbering starts at 1, so a default value of 0 names no state.
/// </summary>
public enum Exchange_State : int
{
    ES_EXCHANGE = 1,//可兑换
    ES_EXCHANGED = 2,//有次数兑换已兑换
    ES_HAS_FOREVER = 3,//永久兑换已兑换
}

public enum FRAME_TYPE
{
    SMALL_WORLD = 0,
    SMALL_CORPS,
    SMALL_FRIEND,
    SMALL_PRIVATE,
    SMALL_LEGION,
    SMALL_MICROBLOG,
    SMALL_LOCAL,
    BIG_WORLD,
    BIG_CORPS,
    BIG_FRIEND,
    BIG_PRIVATE,
    BIG_LEGION,
    BIG_LOCAL
}

public enum FRIEND_STATE
{
    OFFLINE = 0,
    ONLINE,
    INROOM,
    INRANK,
    INFIGHT
}

public enum FSoundDefPlayMode
{
    Sequential = 0,
    Random,
    RandomNoRepeat,
    Shuffle,
    ShuffleWhenFinish
}

public enum FSoundDefRandomizationBehavior
{
    RandomizeEverySpawn = 0,
    RandomizeWhenStarts
}

public enum FSoundType
{
    Sound = 0,
    DontPlay
}

public enum FriendTagsType
{
    Friend = 0,
    Master = 1,
    Apply = 2,
    Recommend = 3,
    BlackList = 4,
    Family = 5,
}

/// <summary>
/// A default instance leaves both strings null, so check for null before reading inBattle or
/// outBattle.
/// </summary>
public struct AntiAddictionTimerInfo
{
    public string inBattle;
    public string outBattle;
    public RewardState rewardState;

}
