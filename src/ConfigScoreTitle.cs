/*
 * Maps score values and range numbers to TDScoreTitle rows stored in m_dataArr. getScoreTitleInfo
 * finds a row by lower score bound, and getScoreTitleName finds one by range. GetAllScoreTitleList
 * caches the first row of each range group, and getScoreTitleInfoById indexes the array by
 * position. The lookups depend on row order, so rows must be sorted by ScoreLower and grouped by
 * range.
 */
using System;
using System.Collections.Generic;


internal class ConfigScoreTitle : ConfigBase<TDScoreTitle>
{
    private List<TDScoreTitle> _prefixTitleList = null;

        public ConfigScoreTitle() : base("ID")
        {
        }
       /// <summary>
       /// Returns the last row whose ScoreLower is at most value, assuming ascending order. With
       /// ScoreLower values 0, 100 and 200, a value of 150 returns the row at 100. A value of 250
       /// falls through to the last row, and a value below the first bound returns null.
       /// </summary>
       public TDScoreTitle getScoreTitleInfo(int value)
        {
            TDScoreTitle ret = null;

            for (int i = 0; i < m_dataArr.Length; ++i)
            {

                if (value < m_dataArr[i].ScoreLower)
                {
                    return ret;
                }

                ret = m_dataArr[i];
            }

            return m_dataArr[m_dataArr.Length - 1];
           
        }

       /// <summary>
       /// Matches the first row with the given range and strips every digit from its Name. For
       /// example, a name like "Gold3" becomes "Gold". Returns "" when no row matches.
       /// </summary>
       public string getScoreTitleName(int range)
       {
           string Name = "";

           System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"[0-9]");

           for (int i = 0; i < m_dataArr.Length; ++i)
           {
               if (m_dataArr[i].range == range)
               {
                   Name = m_dataArr[i].Name;
                   return reg.Replace(Name,string.Empty);
               }
           }
           return "";
       }

        /// <summary>
        /// Built once and then reused. A row is added whenever its range differs from the previous
        /// row's range, so each contiguous run contributes its first row. Because curRange starts
        /// at 0, leading rows with range 0 are never added.
        /// </summary>
        public List<TDScoreTitle> GetAllScoreTitleList()
        {
            if (_prefixTitleList == null)
            {
                _prefixTitleList = new List<TDScoreTitle>();
                int curRange = 0;
                for (int i = 0; i < m_dataArr.Length; ++i )
                {
                    if (curRange != m_dataArr[i].range)
                    {
                        _prefixTitleList.Add(m_dataArr[i]);
                        curRange = m_dataArr[i].range;
                    }
                }
            }
            return _prefixTitleList;
        }

       /// <summary>
       /// The id is an array position, not the row's ID field. Any id at or beyond the array length
       /// returns null.
       /// </summary>
       public TDScoreTitle getScoreTitleInfoById(int id)
       {
           if (id >= m_dataArr.Length)
           {
               return null;
           }
           return m_dataArr[id];
       }
           
}
