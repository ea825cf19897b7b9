/*
 * Chooses a random loading tip that fits the player's level and the current game rule. Two special
 * rule names, "FirstLoading" and "FirstBattle", are used once each. A battle parameter and a
 * static flag keep track of whether they have been used.
 */
using System;
using System.Collections.Generic;

public class ConfigTips : ConfigBase<ConfigTipsLine>
{
    /// <summary>
    /// Static, so "FirstBattle" is chosen only once for the whole run, across every ConfigTips
    /// instance.
    /// </summary>
    private static bool m_firstBattle = true;

    public ConfigTips()
        : base("ID")
    {
    }

    public static ConfigTipsLine GetRandomTips()
    {
        ConfigTipsLine returnTips = null;
        List<ConfigTipsLine> ctlList = new List<ConfigTipsLine>();
        int playerLevel = 0;
        RoleData rd = PlayerSystem.roleData;
        var gameRule = WorldManager.singleton.gameRule;
        // While the FirstLoading battle parameter stays below 0.1, the rule becomes
        // "FirstLoading", and the parameter is then set to 1 so this happens only once. Otherwise,
        // the first call with a non-empty rule uses "FirstBattle".
        if(GlobalBattleParams.singleton.GetBattleParam("FirstLoading")<0.1f){
            gameRule = "FirstLoading";
            GlobalBattleParams.singleton.SetBattleParam("FirstLoading", 1);
        }else if(gameRule.IsNullOrEmpty()==false && m_firstBattle){
            m_firstBattle = false;
            gameRule = "FirstBattle";
        }

        if (rd != null){
            playerLevel = rd.level;
        }

        foreach (ConfigTipsLine ctl in ConfigManager.GetConfig<ConfigTips>().m_dataArr)
        {
            // Level[0] and Level[1] are inclusive bounds. With an empty rule, only rows whose Type
            // is "0" qualify; otherwise, Type must equal the rule exactly.
            if (playerLevel >= ctl.Level[0] && playerLevel <= ctl.Level[1])
            {
                if (gameRule.IsNullOrEmpty() && ctl.Type == "0")
                {
                    ctlList.Add(ctl);
                }
                else if (gameRule == ctl.Type)
                {
                    ctlList.Add(ctl);
                }
            }
        }

        if (ctlList.Count == 0)
        {
            return null;
        }
        // The upper bound is exclusive, so every candidate has an equal chance. A new Random is
        // created on each call.
        int random = new Random().Next(0, ctlList.Count);
        returnTips = ctlList[random];

        return returnTips;
    }
}
