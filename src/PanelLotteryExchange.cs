using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Exchanges diamonds for a lottery stone (PanelLotteryNew opens it with [int stoneItemId] when stones
/// are short, or from a stone's "+"): the stone, an amount picker and the diamonds it costs, at the
/// price of the stone's mall line. Exchange checks the diamonds and sends
/// tos_player_new_exchange_lottery; the answer closes it, the stone counts arrive in roleData.
/// </summary>
public class PanelLotteryExchange : BasePanel
{
    private int m_itemId;
    private int m_unitPrice;
    private int m_num;
    private Image m_itemImg;
    private Text m_nameTxt;
    private Text m_numTxt;
    private Text m_costTxt;

    public PanelLotteryExchange()
    {
        SetPanelPrefabPath("UI/LotteryNew/PanelLotteryExchange");
        AddPreLoadRes("UI/LotteryNew/PanelLotteryExchange", EResType.UI);
    }

    public override void Init()
    {
        m_itemImg = m_tran.Find("frame/item_img").GetComponent<Image>();
        m_nameTxt = m_tran.Find("frame/name_txt").GetComponent<Text>();
        m_numTxt = m_tran.Find("frame/num_txt").GetComponent<Text>();
        m_costTxt = m_tran.Find("frame/cost_txt").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("frame/btnSub")).onPointerClick += OnNumBtnClick;
        UGUIClickHandler.Get(m_tran.Find("frame/btnAdd")).onPointerClick += OnNumBtnClick;
        UGUIClickHandler.Get(m_tran.Find("frame/btnExchange")).onPointerClick += OnExchangeBtnClick;
        UGUIClickHandler.Get(m_tran.Find("frame/btnClose")).onPointerClick += delegate { HidePanel(); };
    }

    public override void OnShow()
    {
        m_itemId = HasParams() ? (int)m_params[0] : 0;
        ConfigItemLine item = ItemDataManager.GetItem(m_itemId);
        ConfigMallLine line = ConfigManager.GetConfig<ConfigMall>().GetMallLine(m_itemId, -1);
        // The first price of the line buys Price[0].time stones.
        m_unitPrice = line != null && line.Price.Length > 0 ? line.Price[0].price / Mathf.Max(1, (int)line.Price[0].time) : 0;
        ExtendFuncHelper.SetSprite(m_itemImg, ResourceManager.LoadIcon(m_itemId), item != null ? item.SubType : "");
        m_nameTxt.text = line != null ? line.Name : (item != null ? item.DispName : "");
        m_num = 1;
        UpdateCost();
    }

    private void OnNumBtnClick(GameObject target, PointerEventData eventData)
    {
        m_num = Mathf.Max(1, m_num + (target.name == "btnAdd" ? 1 : -1));
        UpdateCost();
    }

    private void UpdateCost()
    {
        m_numTxt.text = m_num.ToString();
        m_costTxt.text = (m_unitPrice * m_num).ToString();
    }

    private void OnExchangeBtnClick(GameObject target, PointerEventData eventData)
    {
        if (m_unitPrice <= 0)
        {
            TipsManager.Instance.showTips("Недоступен");
            return;
        }
        if (!PlayerSystem.CheckMoney(m_unitPrice * m_num, EnumMoneyType.DIAMOND, null))
        {
            return;
        }
        NetLayer.Send(new tos_player_new_exchange_lottery() { item_id = m_itemId, num = m_num });
    }

    private void Toc_player_new_exchange_lottery(toc_player_new_exchange_lottery data)
    {
        TipsManager.Instance.showTips("Обмен выполнен");
        HidePanel();
    }
}
