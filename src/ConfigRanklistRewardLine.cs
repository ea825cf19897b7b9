/*
 * Serializable row giving a reward item list for the ranks from BeginRank to EndRank.
 */
using System;
[Serializable]
public class ConfigRanklistRewardLine
{
    public int ID;
	public string Name;
	public int BeginRank;
	public int EndRank;
	public ItemInfo[] RewardList;
}
