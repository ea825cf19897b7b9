/// <summary>
/// Progress states for seven-day rewards and claim states for today's first-recharge gift; the gift
/// values start at 1, so the default 0 has no name.
/// </summary>
public enum SevenDayRewardState
{
    UnCompleted,
    UnGained,
    Gained,
}

public enum TODAY_FIRST_RECHARGE_GIFT_GET_TYPE
{
    NOT_RECHARGE = 1,
    GETTED_GIFT = 2,
    NOT_GET_GIFT = 3,
}
