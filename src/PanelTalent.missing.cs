// PanelTalent: builds the talent rows, one per floor, from ConfigTalent.
using System.Collections.Generic;

partial class PanelTalent
{
    /// <summary>
    /// Rebuilds m_allTalentList as one row per floor, and m_talentDic keyed by
    /// ConfigTalent.GetTalentKey, with every entry at level 0. It then updates the reached floor
    /// and hands the rows to the m_talentLines grid.
    /// </summary>
    private void InitTalentList()
    {
        m_allTalentList = new List<List<TalentData>>();
        m_talentDic = new Dictionary<int, TalentData>();

        // GetAllTalents also fills the max levels that TalentData reads.
        List<List<ConfigTalentLine>> floors = ConfigManager.GetConfig<ConfigTalent>().GetAllTalents();
        // Floors are ordered by the Floor of their first line, so every floor list must be
        // non-empty. Within a floor, lines are ordered by Index.
        floors.Sort((a, b) => a[0].Floor.CompareTo(b[0].Floor));
        for (int i = 0; i < floors.Count; i++)
        {
            floors[i].Sort((a, b) => a.Index.CompareTo(b.Index));
            List<TalentData> row = new List<TalentData>();
            for (int j = 0; j < floors[i].Count; j++)
            {
                TalentData talentData = new TalentData(floors[i][j]);
                talentData.UpdateLvl(0);
                row.Add(talentData);
                m_talentDic[ConfigTalent.GetTalentKey(floors[i][j])] = talentData;
            }
            m_allTalentList.Add(row);
        }

        UpdateReachFloor();
        m_talentLines.Data = m_allTalentList.ToArray();
    }
}
