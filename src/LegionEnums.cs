/// <summary>
/// Legion member ranks run from 1 to 7 and legion name IDs from 1 to 3; neither enum names 0.
/// </summary>
public enum LEGION_MEMBER_TYPE
{
    TYPE_LEADER = 1,
    TYPE_VICELEADER = 2,
    TYPE_SECRETARY = 3,
    TYPE_COMMANDER = 4,
    TYPE_EXAMINER = 5,
    TYPE_DIPLOMAT = 6,
    TYPE_MEMBER = 7,
}

public enum LegionNameIdEnum
{
    XUESELIMING = 1,
    ZHIYOUZHIYI = 2,
    CANGQIONGZHIGUANG = 3,
}
