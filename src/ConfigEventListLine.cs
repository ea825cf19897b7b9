/*
 * One event-list row: reward, target and page fields kept as raw text, start, end and limit times
 * as strings, and WeekLimit as an int array written "1;2;3" in ConfigCell form.
 */
using System;

[Serializable]
public class ConfigEventListLine
{
    public int Id;
    public string ConditionDec;
    public string GoPage;
    public string ProcessDec;
    public string Reward;
    public string RewardIcon;
    public string RewardName;
    public int RewardTimes;
    public string Tag;
    public string Target;
    public string TargetParam;
    public int ThemeId;
    public string TimeEnd;
    public string TimeLimit;
    public string TimeStart;
    public int[] WeekLimit;
}
