using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card of the lottery: face up it shows the card's main item (icon, name, count), face down
/// its back; the card just won is marked.
/// </summary>
public class LotteryItemRender : ItemRender
{
    private GameObject m_goFront;
    private GameObject m_goBack;
    private GameObject m_goSelected;
    private Image m_imgIcon;
    private Text m_txtName;
    private Text m_txtCount;

    public override void Awake()
    {
        m_goFront = transform.Find("front").gameObject;
        m_goBack = transform.Find("back").gameObject;
        m_goSelected = transform.Find("selected").gameObject;
        m_imgIcon = transform.Find("front/icon").GetComponent<Image>();
        m_txtName = transform.Find("front/name").GetComponent<Text>();
        m_txtCount = transform.Find("front/count").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        TDLottery lottery = data as TDLottery;
        CDItemData item = lottery != null ? lottery.GetMainItem() : null;
        if (item == null || item.info == null)
        {
            m_imgIcon.SetSprite(null);
            m_txtName.text = "";
            m_txtCount.text = "";
            return;
        }
        m_imgIcon.SetSprite(ResourceManager.LoadIcon(item.info.Icon), item.info.SubType);
        m_txtName.text = string.IsNullOrEmpty(lottery.ItemName) ? item.info.DispName : lottery.ItemName;
        m_txtCount.text = item.sdata.item_cnt > 1 ? "x" + item.sdata.item_cnt : "";
    }

    /// <summary>
    /// faceUp shows the item side; withEffect plays the turning effect; selected marks the won card.
    /// </summary>
    public void TurnItem(bool faceUp, bool withEffect, bool selected)
    {
        m_goFront.TrySetActive(faceUp);
        m_goBack.TrySetActive(!faceUp);
        m_goSelected.TrySetActive(faceUp && selected);
        if (withEffect)
            UIEffect.ShowEffect(transform, "UI_choujiang_fanpai", 0.5f);
    }
}
