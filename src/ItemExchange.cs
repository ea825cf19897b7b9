/*
 * Renders one exchange offer and sends the exchange request on click. OnSetData looks up the offer
 * in ConfigExchange by the data Id and shows the limit tag, exchange icon, condition and first
 * reward item. It then picks one of three button objects from the data State, after first
 * upgrading that State if the player already owns the reward permanently. The click handler only
 * sends tos_player_exchange and changes no local state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ItemExchange : ItemRender
{
    private ExchangeData m_data;
    private GameObject m_goLmt;                 //限购
    private GameObject m_goOutOfTime;           //限时
    private GameObject m_goGet;
    private GameObject m_goGetted;
    private GameObject m_goHasForever;
    private Text m_txtCondition;
    private Image m_imgExchangeIcon;
    private GameObject m_itemGo;

    public override void Awake()
    {
        m_goLmt = transform.Find("limit").gameObject;
        m_goOutOfTime = transform.Find("out_of_print").gameObject;
        m_goGet = transform.Find("btn_get").gameObject;
        m_goGetted = transform.Find("btn_getted").gameObject;
        m_goHasForever = transform.Find("btn_has_forever").gameObject;
        m_txtCondition = transform.Find("condition").GetComponent<Text>();
        m_imgExchangeIcon = transform.Find("exchange_icon").GetComponent<Image>();
        m_itemGo = transform.Find("item").gameObject;

        UGUIClickHandler.Get(m_goGet).onPointerClick += OnClickGet;
    }

    protected override void OnSetData(object data)
    {
        m_data = data as ExchangeData;

        ConfigExchange exCfg = ConfigManager.GetConfig<ConfigExchange>();
        ConfigExchangeLine exLine = exCfg.GetLine(m_data.Id);
        // If the config line is missing, the row keeps whatever it displayed before.
        if (exLine == null) return;

        // Times 0 hides the limit tag, and any other value shows it.
        if (exLine.Times == 0)
        {
            ExtendFuncHelper.TrySetActive(m_goLmt, false);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goLmt, true);
        }

        if (exLine.Times == 0)
        {
            ExtendFuncHelper.TrySetActive(m_goLmt, false);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goLmt, true);
        }

        ExtendFuncHelper.SetSprite(m_imgExchangeIcon, ResourceManager.LoadSprite("Activity", exLine.ExchangeIcon));

        m_txtCondition.text = exLine.Condition.ToString();

        // With no reward items, the method returns before the item name and button states are set.
        if (exLine.Item.Length == 0)
        {
            return;
        }

        Text txtItem = m_itemGo.transform.FindChild("item_num").GetComponent<Text>();
        Image imgItem = m_itemGo.transform.FindChild("item_img").GetComponent<Image>();
        ItemInfo itemInfo = exLine.Item[0];
        ConfigItemLine itemLine = ItemDataManager.GetItem(itemInfo.ID);

        ExtendFuncHelper.SetSprite(imgItem, ResourceManager.LoadIcon(itemLine.Icon), itemLine.SubType);
        imgItem.SetNativeSize();

        string szName = itemLine.DispName + " ";

        // A count of 1 is left out; for example, cnt 5 gives the name + " X5 ".
        if (itemInfo.cnt > 1)
        {
            szName = szName + "X" + itemInfo.cnt + " ";
        }

        if (itemInfo.day == 0)
        {
            szName += " (именн.)";
        }
        else if (itemInfo.day > 0)
        {
            // A positive day value goes through FloatToDayHourMinute, and the resulting time text
            // is appended.
            ItemTime time = ItemDataManager.FloatToDayHourMinute(itemInfo.day);
            szName += time.ToString(true);
        }

        txtItem.text = szName;

        // 已拥有永久道具时，置为has_forever状态
        p_item tPlayerItem = ItemDataManager.GetDepotItem(itemInfo.ID);
        // A depot item with time_limit 0 overrides State to ES_HAS_FOREVER on m_data itself, so
        // that object keeps the new State afterwards.
        if (tPlayerItem != null && tPlayerItem.time_limit == 0)
            m_data.State = Exchange_State.ES_HAS_FOREVER;

        if (m_data.State == Exchange_State.ES_HAS_FOREVER)
        {
            ExtendFuncHelper.TrySetActive(m_goHasForever, true);
            ExtendFuncHelper.TrySetActive(m_goGet, false);
            ExtendFuncHelper.TrySetActive(m_goGetted, false);
        }
        else if (m_data.State == Exchange_State.ES_EXCHANGE)
        {
            ExtendFuncHelper.TrySetActive(m_goHasForever, false);
            ExtendFuncHelper.TrySetActive(m_goGet, true);
            ExtendFuncHelper.TrySetActive(m_goGetted, false);
        }
        else
        {
            // Any State other than ES_HAS_FOREVER and ES_EXCHANGE shows the already-exchanged
            // button.
            ExtendFuncHelper.TrySetActive(m_goHasForever, false);
            ExtendFuncHelper.TrySetActive(m_goGet, false);
            ExtendFuncHelper.TrySetActive(m_goGetted, true);
        }
    }

    private void OnClickGet(GameObject target, PointerEventData eventData)
    {
        ConfigExchange exCfg = ConfigManager.GetConfig<ConfigExchange>();
        ConfigExchangeLine exLine = exCfg.GetLine(m_data.Id);
        if (exLine == null) return;

        // The line is looked up again so that the type and id sent come from config.
        NetLayer.Send(new tos_player_exchange() { type = exLine.Type, id = exLine.Id });
    }

}
