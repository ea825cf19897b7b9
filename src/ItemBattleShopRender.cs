/*
 * Renders one in-battle shop entry: item icon, name, price and coin icon. The buy button sends a
 * tos_fight_game_shop request with the entry's ShopId. OnSetData resolves the item from the shop
 * line's Param and returns early when the line or the item is missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemBattleShopRender : ItemRender
{
    public ConfigGameShopLine m_data;
    Text  m_txtName;
    Text  m_txtMoney;
    Image m_imgItem;
    Image m_imgCoin;
    GameObject m_goBuyBtn;

    public override void Awake()
    {
        var tt = transform;
        m_txtName = tt.Find("txtName").GetComponent<Text>();
        m_txtMoney = tt.Find("txtMoney").GetComponent<Text>();
        m_imgItem = tt.Find("imgItem").GetComponent<Image>();
        m_imgCoin = tt.Find("imgCoin").GetComponent<Image>();
        m_goBuyBtn = tt.Find("btnBuy").gameObject;
        // Registered once in Awake; the click reads m_data at click time, so a reused render buys
        // whatever entry it shows now.
        UGUIClickHandler.Get(m_goBuyBtn).onPointerClick += OnBuyBtnClick;
    }
    void OnBuyBtnClick(GameObject target, PointerEventData eventData)
    {
        {
            var proto = new tos_fight_game_shop();
            proto.shop_id = m_data.ShopId;
            NetLayer.Send(proto);
        }
    }
    protected override void OnSetData(object data)
    {
		// Null data or an unknown item returns early, so the widgets keep what they showed before.
		m_data = data as ConfigGameShopLine;
        if (m_data == null)
        {
            return;
        }

        ConfigItemLine line = ItemDataManager.GetItem(m_data.Param);
		if (line == null)
		{
			return;
		}
		m_imgCoin.SetSprite(ResourceManager.LoadSprite("Survival", "dollar_icon"));
		m_imgCoin.SetNativeSize();

		//根据 item 类型刷新item
        if (!string.IsNullOrEmpty(line.Icon))
        {
            // The item's SubType is passed along with the sprite.
            m_imgItem.SetSprite(ResourceManager.LoadIcon(line.Icon), line.SubType);
            m_imgItem.SetNativeSize();
            m_imgItem.enabled = true;
        }
        else {
			// An item with no icon name hides the image rather than showing a stale one.
			m_imgItem.enabled = false;
        }

	    int cost = m_data.Costs;
        m_txtMoney.text = cost.ToString();
		m_txtName.text = line.DispName;
	}
}
