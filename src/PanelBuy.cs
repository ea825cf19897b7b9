using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Buys a mall line. Opened with [ConfigMallLine line, string mode, bool blackMarket] (mode "continue"
/// renews an expired item): the line's item, one option a price of the line (the time or count it
/// buys, discount applied) and the price of the picked option. Buy checks the money (a shortage leads
/// to the money tip and its recharge) and sends tos_player_buy_item; toc_player_buy_item tells the
/// result and the items arrive by toc_item_new/update.
/// </summary>
public class PanelBuy : BasePanel
{
    private ConfigMallLine m_line;
    private DataGrid m_priceGrid;
    private Image m_itemImg;
    private Text m_nameTxt;
    private Text m_titleTxt;
    private Text m_priceTxt;
    private Image m_moneyImg;

    public PanelBuy()
    {
        SetPanelPrefabPath("UI/Package/PanelBuy");
        AddPreLoadRes("UI/Package/PanelBuy", EResType.UI);
        AddPreLoadRes("UI/Package/ItemBuyRender", EResType.UI);
    }

    public override void Init()
    {
        m_itemImg = m_tran.Find("frame/item_img").GetComponent<Image>();
        m_nameTxt = m_tran.Find("frame/name_txt").GetComponent<Text>();
        m_titleTxt = m_tran.Find("frame/title_txt").GetComponent<Text>();
        m_priceTxt = m_tran.Find("frame/price_txt").GetComponent<Text>();
        m_moneyImg = m_tran.Find("frame/money_img").GetComponent<Image>();
        m_priceGrid = m_tran.Find("frame/group").gameObject.AddComponent<DataGrid>();
        m_priceGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Package/ItemBuyRender"), typeof(ItemBuyRender));
        m_priceGrid.onItemSelected = OnPriceSelected;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("frame/btnBuy")).onPointerClick += OnBuyBtnClick;
        UGUIClickHandler.Get(m_tran.Find("frame/btnClose")).onPointerClick += delegate { HidePanel(); };
    }

    public override void OnShow()
    {
        m_line = HasParams() ? m_params[0] as ConfigMallLine : null;
        if (m_line == null)
        {
            HidePanel();
            return;
        }
        bool renewal = m_params.Length > 1 && (m_params[1] as string) == "continue";
        m_titleTxt.text = renewal ? "Продлить" : "Купить";
        ShowMallItem(m_line, m_itemImg, m_nameTxt, m_moneyImg);
        m_priceTxt.text = "";
        m_priceGrid.Data = PriceOptions(m_line);
    }

    private void OnPriceSelected(object renderData)
    {
        ItemBuyInfo option = renderData as ItemBuyInfo;
        m_priceTxt.text = option != null ? option.price.ToString() : "";
    }

    private void OnBuyBtnClick(GameObject target, PointerEventData eventData)
    {
        ItemBuyInfo option = m_priceGrid.SelectedData<ItemBuyInfo>();
        if (m_line != null && option != null && Buy(m_line, option.index, option.price))
        {
            HidePanel();
        }
    }

    /// <summary>The item of a mall line: its icon, the line's name, the line's money icon.</summary>
    public static void ShowMallItem(ConfigMallLine line, Image itemImg, Text nameTxt, Image moneyImg)
    {
        ConfigItemLine item = ItemDataManager.GetItem(line.ItemId);
        ExtendFuncHelper.SetSprite(itemImg, item != null ? ResourceManager.LoadIcon(item.Icon) : null, item != null ? item.SubType : "");
        nameTxt.text = !string.IsNullOrEmpty(line.Name) ? line.Name : (item != null ? item.DispName : "");
        ExtendFuncHelper.SetSprite(moneyImg, ResourceManager.LoadMoneyIcon(line.MoneyType));
    }

    /// <summary>The line's prices as purchase options (the time or count each buys, discount applied).</summary>
    public static ItemBuyInfo[] PriceOptions(ConfigMallLine line)
    {
        ConfigItemLine item = ItemDataManager.GetItem(line.ItemId);
        List<ItemBuyInfo> options = new List<ItemBuyInfo>();
        for (int i = 0; i < line.Price.Length; i++)
        {
            options.Add(new ItemBuyInfo()
            {
                index = i,
                item_id = line.ItemId,
                price = ItemDataManager.GetPrice(line, line.Price[i].price),
                priceType = line.MoneyType,
                number = line.Price[i].time,
                addRule = item != null ? item.AddRule : 0,
            });
        }
        return options.ToArray();
    }

    /// <summary>
    /// Buys the line at one of its prices when the player has the money; false (and the money tip)
    /// when not.
    /// </summary>
    public static bool Buy(ConfigMallLine line, int priceIndex, int price)
    {
        if (!PlayerSystem.CheckMoney(price, line.MoneyType, null))
        {
            return false;
        }
        NetLayer.Send(new tos_player_buy_item() { mall_id = line.ID, price_index = priceIndex });
        return true;
    }
}
