/*
 * Lets the player gift a mall line to a friend. OnShow closes the panel at once if there is no
 * ConfigMallLine param; otherwise it draws the item through PanelBuy and fills the price options
 * and the friend list. Picking a price shows that price. Send then needs a price, a friend and
 * enough money before it sends the request, and the reply handler shows a tip and closes the
 * panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Sends a mall line to a friend (the mall's send button opens it with [ConfigMallLine line]): the
/// line's item, its prices and the picked one's, the player's friends and a message. Send checks the
/// money for the picked price and sends tos_player_send_mail_gift; the answer closes it with a tip.
/// </summary>
public class PanelMallSend : BasePanel
{
    private ConfigMallLine m_line;
    private DataGrid m_priceGrid;
    private DataGrid m_friendGrid;
    private Image m_itemImg;
    private Text m_nameTxt;
    private Text m_priceTxt;
    private Image m_moneyImg;
    private InputField m_msgInput;

    public PanelMallSend()
    {
        SetPanelPrefabPath("UI/Package/PanelMallSend");
        AddPreLoadRes("UI/Package/PanelMallSend", EResType.UI);
        AddPreLoadRes("UI/Package/ItemBuyRender", EResType.UI);
    }

    public override void Init()
    {
        m_itemImg = m_tran.Find("frame/item_img").GetComponent<Image>();
        m_nameTxt = m_tran.Find("frame/name_txt").GetComponent<Text>();
        m_moneyImg = m_tran.Find("frame/money_img").GetComponent<Image>();
        m_msgInput = m_tran.Find("frame/msg_input").GetComponent<InputField>();
        m_priceGrid = m_tran.Find("frame/group").gameObject.AddComponent<DataGrid>();
        m_priceGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Package/ItemBuyRender"), typeof(ItemBuyRender));
        m_priceTxt = m_tran.Find("frame/price_txt").GetComponent<Text>();
        // Any selection that is not an ItemBuyInfo clears the price text.
        m_priceGrid.onItemSelected = data => m_priceTxt.text = data is ItemBuyInfo ? ((ItemBuyInfo)data).price.ToString() : "";
        m_friendGrid = m_tran.Find("frame/friend_list/content").gameObject.AddComponent<DataGrid>();
        m_friendGrid.SetItemRender(m_tran.Find("frame/friend_list/content/item").gameObject, typeof(FriendListItemRender));
        // The friend grid does not auto-select, so the player must pick a friend before sending.
        m_friendGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("frame/btnSend")).onPointerClick += OnSendBtnClick;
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
        PanelBuy.ShowMallItem(m_line, m_itemImg, m_nameTxt, m_moneyImg);
        // The price text is cleared on each show until a price option is picked.
        m_priceTxt.text = "";
        m_priceGrid.Data = PanelBuy.PriceOptions(m_line);
        // If there is no friend data singleton, the friend list is empty.
        m_friendGrid.Data = PlayerFriendData.singleton != null ? PlayerFriendData.singleton.friendList.ToArray() : new FriendData[0];
        m_msgInput.text = "";
    }

    private void OnSendBtnClick(GameObject target, PointerEventData eventData)
    {
        ItemBuyInfo option = m_priceGrid.SelectedData<ItemBuyInfo>();
        FriendData friend = m_friendGrid.SelectedData<FriendData>();
        // With no price picked, the click does nothing; a missing friend gets a tip instead.
        if (m_line == null || option == null)
        {
            return;
        }
        if (friend == null)
        {
            TipsManager.Instance.showTips("Выберите друга");
            return;
        }
        // CheckMoney uses the picked option's price and the line's money type; if it returns
        // false, nothing is sent.
        if (!PlayerSystem.CheckMoney(option.price, m_line.MoneyType, null))
        {
            return;
        }
        // The request carries the option's index rather than its price; the panel stays open until
        // the reply handler closes it.
        NetLayer.Send(new tos_player_send_mail_gift() { friend_id = friend.m_id, mall_id = m_line.ID, price_index = option.index, msg = m_msgInput.text });
    }

    private void Toc_player_send_mail_gift(toc_player_send_mail_gift data)
    {
        TipsManager.Instance.showTips("Подарок отправлен");
        HidePanel();
    }
}
