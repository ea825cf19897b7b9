using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Buys a mall line in instalments. Opened with [ConfigMallLine line]: the line's item and its plan,
/// one payment a price of the line. With an instalment under way (ItemDataManager's
/// p_phased_purchase_item for the line) it shows the payments made and offers the next one, else the
/// first. Pay sends the same buy request as PanelBuy, with the payment's index; the plan's state comes
/// back by toc_player_phased_item_new/update/del.
/// </summary>
public class PanelBuyInstallment : BasePanel
{
    private ConfigMallLine m_line;
    private int m_payIndex;
    private Image m_itemImg;
    private Text m_nameTxt;
    private Text m_phasedTxt;
    private Text m_priceTxt;
    private Image m_moneyImg;

    public PanelBuyInstallment()
    {
        SetPanelPrefabPath("UI/Package/PanelBuyInstallment");
        AddPreLoadRes("UI/Package/PanelBuyInstallment", EResType.UI);
    }

    public override void Init()
    {
        m_itemImg = m_tran.Find("frame/item_img").GetComponent<Image>();
        m_nameTxt = m_tran.Find("frame/name_txt").GetComponent<Text>();
        m_phasedTxt = m_tran.Find("frame/phased_txt").GetComponent<Text>();
        m_priceTxt = m_tran.Find("frame/price_txt").GetComponent<Text>();
        m_moneyImg = m_tran.Find("frame/money_img").GetComponent<Image>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("frame/btnBuy")).onPointerClick += OnPayBtnClick;
        UGUIClickHandler.Get(m_tran.Find("frame/btnClose")).onPointerClick += delegate { HidePanel(); };
    }

    public override void OnShow()
    {
        m_line = HasParams() ? m_params[0] as ConfigMallLine : null;
        if (m_line == null || m_line.Price.Length == 0)
        {
            HidePanel();
            return;
        }
        PanelBuy.ShowMallItem(m_line, m_itemImg, m_nameTxt, m_moneyImg);
        p_phased_purchase_item phased = ItemDataManager.GetPhasedInfoByMallId(m_line.ID);
        int total = phased != null ? phased.total_phased_number : m_line.Price.Length;
        int paid = phased != null ? phased.phased_number : 0;
        m_payIndex = Mathf.Min(paid, m_line.Price.Length - 1);
        m_phasedTxt.text = string.Format("Оплачено {0}/{1}", paid, total);
        m_priceTxt.text = ItemDataManager.GetPrice(m_line, m_line.Price[m_payIndex].price).ToString();
    }

    private void OnPayBtnClick(GameObject target, PointerEventData eventData)
    {
        if (m_line != null && PanelBuy.Buy(m_line, m_payIndex, ItemDataManager.GetPrice(m_line, m_line.Price[m_payIndex].price)))
        {
            HidePanel();
        }
    }
}
