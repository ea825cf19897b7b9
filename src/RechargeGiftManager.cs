using System.Collections.Generic;

/// <summary>
/// The recharge gifts the hall's event button shows a bubble for: the state of each accumulative
/// recharge gift by its id, and whether today's first-recharge gift waits to be taken.
/// </summary>
public static class RechargeGiftManager
{
    public static Dictionary<int, ACCUMULATIVE_RECHARGE_STATE> m_dicAccumulativeGift = new Dictionary<int, ACCUMULATIVE_RECHARGE_STATE>();
    public static bool m_bTodayFirstRechargeGift;

    public static bool HasAccummultiveRechargeGift()
    {
        foreach (ACCUMULATIVE_RECHARGE_STATE state in m_dicAccumulativeGift.Values)
        {
            if (state == ACCUMULATIVE_RECHARGE_STATE.ACC_HAS_GIFT)
            {
                return true;
            }
        }
        return false;
    }

    public static bool HasTodayFirstRechargeGift()
    {
        return m_bTodayFirstRechargeGift;
    }
}
