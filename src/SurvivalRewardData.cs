using System.Collections.Generic;

/// <summary>Survival rewards by game rule, then by difficulty level, as PanelSurvivalReward lists them.</summary>
public class SurvivalRewardData
{
    private static SurvivalRewardData s_ins;

    public Dictionary<string, Dictionary<int, SurvivalGroupData>> ruleRewardDic = new Dictionary<string, Dictionary<int, SurvivalGroupData>>();

    public static SurvivalRewardData Ins
    {
        get
        {
            if (s_ins == null)
            {
                s_ins = new SurvivalRewardData();
            }
            return s_ins;
        }
    }
}
