/*
 * Serializable row for ConfigWelfareReward: condition text and parameter with a WelfareTag.
 */
using System;

[Serializable]
public class ConfigWelfareRewardLine
{
    public int ID;
    public int CondParam;
    public string RewardCond;
    public PanelSubWelfare.WelfareTag Tag;
}
