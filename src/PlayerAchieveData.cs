using System.Collections.Generic;

/// <summary>The player's achievements by id, and how many of them wait for their reward to be taken.</summary>
public static class PlayerAchieveData
{
    public static Dictionary<int, p_achievement> m_dicAchievement = new Dictionary<int, p_achievement>();

    public static int m_rewardNum
    {
        get
        {
            int num = 0;
            foreach (p_achievement achieve in m_dicAchievement.Values)
            {
                if (achieve.stat == (int)Achieve_Stat.AS_UN_GET)
                {
                    num++;
                }
            }
            return num;
        }
    }

}
