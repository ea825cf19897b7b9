/*
 * Groups talent rows by floor and tracks the highest level of each talent. A talent key is
 * floor*100+index; for example, floor 3 and index 2 give 302. A talent id maps to its key by
 * dividing by 100, so 30205 gives 302. GetAllTalents builds all three dictionaries on its first
 * call. GetTalentMaxLvl reads m_maxLvlDic, so GetAllTalents must have run first.
 */
using System.Collections.Generic;

/// <summary>
/// 天赋配置表
/// </summary>
public class ConfigTalent : ConfigBase<ConfigTalentLine>
{
    #region 数据私有变量

    private Dictionary<int, List<ConfigTalentLine>> m_lineCfgDic;
    private Dictionary<int, bool> m_lineCfgUniqueDic;
    private Dictionary<int, int> m_maxLvlDic;
    #endregion

    public ConfigTalent()
        : base("ID")
    {
    }

    /// <summary>
    /// 获取所有的天赋配置（比如用于天赋建表）
    /// </summary>
    public List<List<ConfigTalentLine>> GetAllTalents()
    {
        if (m_lineCfgDic == null)
        {
            m_lineCfgUniqueDic = new Dictionary<int, bool>();
            m_lineCfgDic = new Dictionary<int, List<ConfigTalentLine>>();
            m_maxLvlDic = new Dictionary<int, int>();
            for (int di = 0; di < m_dataArr.Length; ++di)
            {
                List<ConfigTalentLine> cfgLines;
                int ctFloor = m_dataArr[di].Floor;
                int currLvl = m_dataArr[di].Level;
                int talentKey = GetTalentKey(m_dataArr[di]);
                // Keeps the largest Level seen for each key, whatever the order the rows come in.
                if (!m_maxLvlDic.ContainsKey(talentKey) || m_maxLvlDic[talentKey] < currLvl)
                {
                    m_maxLvlDic[talentKey] = currLvl;
                }
                // Only the first row of each key is placed in its floor's list, so every talent
                // appears once no matter how many level rows it has.
                if (!m_lineCfgUniqueDic.ContainsKey(talentKey))
                {
                    m_lineCfgUniqueDic[talentKey] = true;
                    if (!m_lineCfgDic.ContainsKey(ctFloor))
                    {
                        cfgLines = new List<ConfigTalentLine>();
                        m_lineCfgDic[ctFloor] = cfgLines;
                    }
                    cfgLines = m_lineCfgDic[ctFloor];
                    cfgLines.Add(m_dataArr[di]);
                }
            }
        }
        // Returns one list per floor, in the order of the dictionary's values and not sorted by
        // floor.
        return DataHelper.ToList(m_lineCfgDic.Values);
    }

    /// <summary>
    /// Converts the id to a key by dividing by 100 and returns that talent's top level. An unknown
    /// key gives 1.
    /// </summary>
    public int GetTalentMaxLvl(int id)
    {
        int key = GetTalentKey(id);
        if (m_maxLvlDic.ContainsKey(key))
        {
            return m_maxLvlDic[id/100];
        }
        return 1;
    }

    public static int GetTalentKey(ConfigTalentLine line)
    {
        return GetTalentKey(line.Floor, line.Index);
    }

    /// <summary>
    /// For the key to decode cleanly, index must stay below 100. For example, floor 1 and index 100
    /// gives 200, the same key as floor 2 and index 0.
    /// </summary>
    public static int GetTalentKey(int floor, int index)
    {
        return floor*100 + index;
    }
    public static int GetTalentKey(int talentId)
    {
        return talentId/100;
    }
}
