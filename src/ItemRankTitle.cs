using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab of the rank list panel: the list's picture from the RankList atlas, named after the list, and the name of its value.
/// </summary>
public class ItemRankTitle : ItemRender
{
    private Image m_imgIcon;
    private Text m_txtName;

    public override void Awake()
    {
        m_imgIcon = transform.Find("icon").GetComponent<Image>();
        m_txtName = transform.Find("Text").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        ItemRankTitleData titleData = data as ItemRankTitleData;
        ConfigRanklistLine line = titleData == null ? null : PanelRankList.GetRanklistLine(titleData.rank_type);
        if (line == null)
        {
            m_txtName.text = "";
            ExtendFuncHelper.TrySetActive(m_imgIcon.gameObject, false);
            return;
        }
        m_txtName.text = line.DataName;
        ExtendFuncHelper.TrySetActive(m_imgIcon.gameObject, true);
        ExtendFuncHelper.SetSprite(m_imgIcon, ResourceManager.LoadSprite("RankList", line.Name));
    }
}
