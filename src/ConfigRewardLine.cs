/*
 * Serializable reward row that pairs an ItemList with an integer Probability array and a Lang tag.
 */
using System;
[Serializable]
public class ConfigRewardLine
{
    public string ID;
	public ItemInfo[] ItemList;
	public string RewardName;
	public int[] Probability;
	public string Lang;
}
