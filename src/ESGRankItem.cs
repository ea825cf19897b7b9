/*
 * Fills one kill-ranking row from a KillNumRankData. Awake caches the text, fill-bar and rank-icon
 * children by path. OnSetData either hides the row for null data, or shows the name, kill count,
 * health fill and rank digits. Ranks below 10 use one digit sprite, and larger ranks switch to a
 * container that holds two digit sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class ESGRankItem : ItemRender
{
    private Text m_NameText;
    private Text m_KillNumText;
    private Image m_rankIcon;
    private Image m_HpProcess;
    private Transform m_rankIcon2;
    private Image m_rangIcon0;
    private Image m_rangIcon1;

    public override void Awake()
    {
        m_NameText = transform.Find("NameText").GetComponent<Text>();
        m_KillNumText = transform.Find("KillNumText").GetComponent<Text>();
        m_rankIcon = transform.Find("RankIcon").GetComponent<Image>();
        m_HpProcess = transform.Find("HpProcess/up").GetComponent<Image>();
        m_rankIcon2 = transform.Find("RankIcon2");
        m_rangIcon0 = m_rankIcon2.Find("RankIcon0").GetComponent<Image>();
        m_rangIcon1 = m_rankIcon2.Find("RankIcon1").GetComponent<Image>();
    }

    protected override void OnSetData(object data)
    {
        KillNumRankData rankData = data as KillNumRankData;
        // A null entry, such as an unfilled slot in the panel's five-element arrays, clears the
        // texts and the bar and deactivates the whole row.
        if (rankData == null)
        {
            m_NameText.text = "";
            m_KillNumText.text = "";
            ExtendFuncHelper.TrySetActive(m_rankIcon.gameObject, false);
            m_HpProcess.fillAmount = 0f;
            ExtendFuncHelper.TrySetActive(transform.gameObject, false);
            return;
        }

        // Only one of the two icon objects is active at a time; for example, rank 7 loads
        // "yellow_7" into the single icon.
        if (rankData.rank < 10)
        {
            ExtendFuncHelper.TrySetActive(m_rankIcon.gameObject, true);
            ExtendFuncHelper.TrySetActive(m_rankIcon2.gameObject, false);
            ExtendFuncHelper.SetSprite(m_rankIcon, ResourceManager.LoadSprite("Common", "yellow_" + rankData.rank), "");
        }
        else
        {
            // 两位数排名用两个数字图标拼接
            ExtendFuncHelper.TrySetActive(m_rankIcon.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_rankIcon2.gameObject, true);
            // Rank 10 splits into 10 / 10 = 1 and 10 % 10 = 0, giving "yellow_1" and then
            // "yellow_0".
            ExtendFuncHelper.SetSprite(m_rangIcon0, ResourceManager.LoadSprite("Common", "yellow_" + (rankData.rank / 10)), "");
            ExtendFuncHelper.SetSprite(m_rangIcon1, ResourceManager.LoadSprite("Common", "yellow_" + (rankData.rank % 10)), "");
        }

        // This reactivation is needed because an earlier null entry may have hidden the row.
        ExtendFuncHelper.TrySetActive(transform.gameObject, true);
        m_NameText.text = rankData.name;
        m_KillNumText.text = rankData.killNum.ToString();
        // curHpPercent is used directly as the fill amount, which Unity keeps within 0 to 1.
        m_HpProcess.fillAmount = rankData.curHpPercent;
    }
}
