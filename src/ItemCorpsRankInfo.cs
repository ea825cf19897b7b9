/*
 * Fills one row of the rank list. Awake finds the rank, name and score texts by child name, and
 * OnSetData writes the values of an ItemCorpsRankData into them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of the corps-match rank list: place, name and score.
/// </summary>
public class ItemCorpsRankInfo : ItemRender
{
    private Text m_txtRank;
    private Text m_txtName;
    private Text m_txtScore;

    public override void Awake()
    {
        m_txtRank = transform.Find("rank").GetComponent<Text>();
        m_txtName = transform.Find("name").GetComponent<Text>();
        m_txtScore = transform.Find("score").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        ItemCorpsRankData rankData = data as ItemCorpsRankData;
        // Any other data, or null, blanks all three texts, so a reused row shows nothing left over
        // from its earlier data.
        if (rankData == null)
        {
            m_txtRank.text = "";
            m_txtName.text = "";
            m_txtScore.text = "";
            return;
        }
        m_txtRank.text = rankData.rank.ToString();
        m_txtName.text = rankData.name;
        m_txtScore.text = rankData.score.ToString();
    }
}
