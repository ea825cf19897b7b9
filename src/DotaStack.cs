/*
 * Holds string keys for the win types, plus a small per-player record of the top buff and a rank.
 * Ranks come from one static counter shared by every DotaState.
 */
using UnityEngine;
class DotaWinType
{
    ///<summary>
    /// /杀死全部玩家
    /// </summary>
    public const string KILLALL = "killall";
    ///<summary>
    /// /拾取宝箱
    /// </summary>
    public const string PICKUP = "pickup_box";
    ///<summary>
    /// /击杀计数
    /// </summary>
    public const string KILLCNT = "killcnt";
    ///<summary>
    /// /抢CP
    /// </summary>
    public const string PICKKILL = "pickkill";
    ///<summary>
    /// /BOSS
    /// </summary>
    public const string KILLBOSS = "killboss";
}
class DotaState
{
    public BasePlayer player;
    public DotaBuffType topBuffType;
    public int topBuffLevel;
    public int rank;
    public DotaState()
    {
        // A new record starts with no top buff.
        topBuffType = DotaBuffType.DotaBuff_NONE;
    }
    /// <summary>
    /// Shared by all instances: each AddRank call takes the current value, then increments it. The
    /// first call yields 0, the next 1.
    /// </summary>
    static int maxRank = 0;
    public void AddRank()
    {
        rank = maxRank++;
    }

}
