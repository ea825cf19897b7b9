/*
 * Renders one reward row of the seven-day welfare list and lets the player claim it. OnSetData
 * reads the first reward item of the row's welfare line, the event's online text, and the cached
 * welfare status from EventManager. The click handler rechecks that status, sends the claim, marks
 * the welfare as received locally and shows the reward popup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Item7HappyDay : ItemRender
{
    private SevenHappyDayData m_data;
    private GameObject m_goBtn;
    private Text m_txtBtn;
    private Image m_imgItem;
    private Text m_txtItem;
    private Text m_txtOnline;
    private ConfigEventWelfareLine m_welLine;


    public override void Awake()
    {
        m_goBtn = transform.Find("btn_get").gameObject;
        m_txtBtn = transform.Find("btn_get/Label").GetComponent<Text>();
        m_imgItem = transform.Find("item_img").GetComponent<Image>();
        m_txtItem = transform.Find("item_num").GetComponent<Text>();
        m_txtOnline = transform.Find("online").GetComponent<Text>();

        UGUIClickHandler.Get(m_goBtn).onPointerClick += OnClickGet;
    }

    protected override void OnSetData(object data)
    {
        m_data = data as SevenHappyDayData;

        ConfigEventWelfare welCfg = ConfigManager.GetConfig<ConfigEventWelfare>();
        // Only Item[0] is shown, so the welfare line must exist and hold at least one item.
        m_welLine = welCfg.GetLine(m_data.welId);        ItemInfo itemInfo = m_welLine.Item[0];
        ConfigItemLine itemLine = ItemDataManager.GetItem(itemInfo.ID);

        ExtendFuncHelper.SetSprite(m_imgItem, ResourceManager.LoadIcon(itemLine.Icon), itemLine.SubType);
        m_imgItem.SetNativeSize();

        m_txtItem.text = itemLine.DispName + " X" + itemInfo.cnt + " ";
        // A day of 0 and a positive day get different suffixes, and a negative day adds nothing;
        // for example, cnt 3 with day 7 gives the name + " X3 " followed by "(7 д.)".
        if (itemInfo.day == 0)
        {
            m_txtItem.text += "(именн.)";
        }
        else if (itemInfo.day > 0)
        {
            m_txtItem.text += string.Format("({0} д.)", itemInfo.day);
        }

        ConfigEvent eventCfg = ConfigManager.GetConfig<ConfigEvent>();
        ConfigEventLine eventLine = eventCfg.GetLine(m_data.id);

        // Params[1] is used only when the event line exists and has at least two params; otherwise
        // the text is blanked.
        m_txtOnline.text = (eventLine == null || eventLine.Params == null || eventLine.Params.Length <= 1) ? "" : eventLine.Params[1];

        int welStatus = EventManager.GetWelfareStatus(m_data.welId); //福利状态
        // A status outside the three known values leaves the button label and shader as they were.
        if (welStatus == (int)EventManager.Event_Status.S_RECEIVED) //已领取不能领取
        {
            m_txtBtn.text = "Уже получено";
            Util.SetGrayShader(m_goBtn.GetComponent<Image>());
        }
        else if (welStatus == (int)EventManager.Event_Status.S_ALLOW_RECEIVE) //未领取且可领取
        {
            m_txtBtn.text = "Взять";
            Util.SetNormalShader(m_goBtn.GetComponent<Image>());
        }
        else if (welStatus == (int)EventManager.Event_Status.S_UN_GET)//没完成
        {
            m_txtBtn.text = "Не выполн.";
            Util.SetNormalShader(m_goBtn.GetComponent<Image>());
        }
    }

    private void OnClickGet(GameObject target, PointerEventData eventData)
    {
        int welStatus = EventManager.GetWelfareStatus(m_data.welId); //福利状态

        // Because the cache is checked first, a second click after a claim returns here, since the
        // status is set to received further down.
        if (welStatus != (int)EventManager.Event_Status.S_ALLOW_RECEIVE) return;

        NetLayer.Send(new tos_player_get_event(){id = m_data.welId});
        m_txtBtn.text = "Уже получено";

        Util.SetGrayShader(m_goBtn.GetComponent<Image>());

        // The status is updated locally right after sending, without waiting for a reply, and
        // SetWelfareStatus also dispatches the bubble refresh.
        EventManager.SetWelfareStatus(m_data.welId, (int)EventManager.Event_Status.S_RECEIVED);

        ConfigEventWelfare welCfg = ConfigManager.GetConfig<ConfigEventWelfare>();
        ConfigEventWelfareLine welLine = welCfg.GetLine(m_data.welId);
        if (welLine != null)
        {
            PanelRewardItemTipsWithEffect.DoShow(welLine.Item, false);
        }
    }
}
