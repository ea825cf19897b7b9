/*
 * Popup for exchanging currency for talent. OnShow fills a DataGrid with exchange config lines.
 * Selecting a line parses its cost string into m_costDic and shows only the coin and diamond rows
 * with a nonzero price. A buy button sends the exchange request for the selected line, and the
 * reply shows a tip and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
public class PanelTalentExchange : BasePanel
{
    private GameObject m_btnGoldBuy;
    private GameObject m_btnDiamondBuy;
    private GameObject m_btnClose;
    private GameObject m_itemBuy;
    private GameObject m_content;
    private DataGrid m_dataGrid;
    private Text m_txtCoin;
    private Image m_imgCoinIcon;
    private Text m_txtDiamond;
    private Image m_imgDiamondIcon;
    private ConfigTalentExchangeLine m_selCfg;
    /// <summary>
    /// Maps currency name to price for the selected line; updateCost rebuilds it on each selection.
    /// </summary>
    private Dictionary<string,int> m_costDic = new Dictionary<string, int>();
    private GameObject m_costCoinGo;
    private GameObject m_costDiamondGo;

    public PanelTalentExchange()
    {
        SetPanelPrefabPath("UI/Talent/PanelTalentExchange");
        AddPreLoadRes("UI/Talent/PanelTalentExchange", EResType.UI);
    }

    public override void Init()
    {
        m_imgCoinIcon = this.m_tran.Find("background/CostGrid/costGold/imgGold").GetComponent<Image>();
        m_txtCoin = this.m_tran.Find("background/CostGrid/costGold/txtMoney").GetComponent<Text>();
        
        m_imgDiamondIcon = this.m_tran.Find("background/CostGrid/costDiamond/imgDiamond").GetComponent<Image>();
        m_txtDiamond = this.m_tran.Find("background/CostGrid/costDiamond/txtMoney").GetComponent<Text>();

        m_itemBuy = this.m_tran.Find("background/BuyGrid/ItemBuy").gameObject;
        // The template item is hidden; it is passed to the grid as its item render.
        ExtendFuncHelper.TrySetActive(m_itemBuy, false);
        m_btnClose = this.m_tran.Find("background/btnClose").gameObject;
        m_content = this.m_tran.Find("background/BuyGrid").gameObject;
        m_dataGrid = m_content.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(m_itemBuy, typeof(TalentExchangeItem));

        m_btnGoldBuy = this.m_tran.Find("background/CostGrid/costGold/btnBuyGold").gameObject;
        m_btnDiamondBuy = this.m_tran.Find("background/CostGrid/costDiamond/btnBuyDiamond").gameObject;
        m_costCoinGo = this.m_tran.Find("background/CostGrid/costGold").gameObject;
        m_costDiamondGo = this.m_tran.Find("background/CostGrid/costDiamond").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_btnClose).onPointerClick += onClickBtnCloseHandler;
        m_dataGrid.onItemSelected = OnDataGridItemSelect;
        UGUIClickHandler.Get(m_btnDiamondBuy).onPointerClick += onClickBtnBuyHandler;
        UGUIClickHandler.Get(m_btnGoldBuy).onPointerClick += onClickBtnBuyHandler;
    }

    void OnDataGridItemSelect(object renderData)
    {
        m_selCfg = renderData as ConfigTalentExchangeLine;
        if (m_selCfg != null)
        {
            updateCost(m_selCfg.Cost);
            // A currency missing from the cost string or priced at 0 hides its row, so a line can
            // offer one or both payment options.
            if (m_costDic.ContainsKey("coin") && m_costDic["coin"] != 0)
            {
                m_txtCoin.text = m_costDic["coin"].ToString();
                ExtendFuncHelper.TrySetActive(m_costCoinGo, true);
            }
            else
            {
                ExtendFuncHelper.TrySetActive(m_costCoinGo, false);
            }

            if (m_costDic.ContainsKey("diamond") && m_costDic["diamond"] != 0)
            {
                m_txtDiamond.text = m_costDic["diamond"].ToString();
                ExtendFuncHelper.TrySetActive(m_costDiamondGo, true);
            }
            else
            {
                ExtendFuncHelper.TrySetActive(m_costDiamondGo, false);
            }
        }
    }

    /// <summary>
    /// The money type follows the clicked button's name: btnBuyDiamond contains "Diamond", while
    /// btnBuyGold does not and pays with coin. m_selCfg must already be set by a grid selection.
    /// </summary>
    private void onClickBtnBuyHandler(GameObject target, PointerEventData eventData)
    {
        if (target.name.Contains("Diamond"))
        {
            NetLayer.Send(new tos_player_exchange_talent() { talent = m_selCfg.Talent, money_type = "diamond" });
        }
        else
        {
            NetLayer.Send(new tos_player_exchange_talent() { talent = m_selCfg.Talent, money_type = "coin" });
        }

    }

    /// <summary>
    /// Entries are split by ';', and each is key#value with quotes trimmed from the key. For
    /// example, "coin"#100;"diamond"#10 gives coin 100 and diamond 10. An entry without '#' or with
    /// a non-integer value throws, and a repeated key keeps its last value.
    /// </summary>
    public void updateCost(string allCostStr)
    {
        m_costDic.Clear();
        string[] allCosts = allCostStr.Split(';');
        foreach (string cost in allCosts)
        {
            string[] info = cost.Split('#');
            m_costDic[info[0].Trim('"')] = int.Parse(info[1]);
        }
    }

    /// <summary>
    /// Uses the still-selected m_selCfg for the tip text, then closes the popup.
    /// </summary>
    void Toc_player_exchange_talent(toc_player_exchange_talent data)
    {
        TipsManager.Instance.showTips("Обмен " + m_selCfg.Talent);
        this.HidePanel();
    }

    private void onClickBtnCloseHandler(GameObject target, PointerEventData eventData)
    {
        this.HidePanel();
    }

    public override void OnShow()
    {
        ConfigTalentExchange cfg = ConfigManager.GetConfig<ConfigTalentExchange>();
        // Without config data, the grid keeps whatever it showed before.
        if (cfg.m_dataArr == null)
        {
            return;
        }

        m_dataGrid.Data = cfg.m_dataArr;
    }

    public override void OnHide()
    {
        
    }

    public override void OnBack()
    {
        
    }

    public override void OnDestroy()
    {
       
    }

    public override void Update()
    {
        
    }

    /// <summary>
    /// Grid cell for one exchange line; its text shows the line's Talent value, and data that is
    /// not an exchange line leaves the cell unchanged.
    /// </summary>
    public class TalentExchangeItem : ItemRender
    {
        private Text m_txtCost;
        private Image m_icon;
        private ConfigTalentExchangeLine m_cfg;

        public override void Awake()
        {
            m_txtCost = transform.Find("Text").GetComponent<Text>();
            m_icon = transform.Find("Icon").GetComponent<Image>();
        }

        protected override void OnSetData(object data)
        {
            m_cfg = data as ConfigTalentExchangeLine;
            if (m_cfg == null)
            {
                return;
            }
            m_txtCost.text = m_cfg.Talent.ToString();
        }
    }
}
