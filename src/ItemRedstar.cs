/*
 * Renders one red-star exchange offer from a welfare line: limit and out-of-print tags, the first
 * reward item, the star cost, and an exchange button whose look follows the cached welfare status.
 * A click checks that status and then asks for confirmation, and only the confirmation callback
 * sends the claim and shows the reward popup. The composed item name is kept in a field so the
 * confirmation text can reuse it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ItemRedstar : ItemRender
{
    private RedstarData m_data;
    private GameObject m_goLmt;                 //限购
    private GameObject m_goOutOfTime;           //限时
    private GameObject m_goBtn;
    private Text m_txtBtn;
    private Image m_imgItem;
    private Text m_txtItem;
    private Text m_txtStar;

    private ConfigEventWelfareLine m_welLine;

    /// <summary>
    /// Built in OnSetData and read by OnClickGet, so a click relies on data having been set first.
    /// </summary>
    private string m_strItemName;

    public override void Awake()
    {
        m_goLmt = transform.Find("limit").gameObject;
        m_goOutOfTime = transform.Find("out_of_print").gameObject;
        m_goBtn = transform.Find("btn_get").gameObject;
        m_txtBtn = transform.Find("btn_get/Label").GetComponent<Text>();
        m_imgItem = transform.Find("item_img").GetComponent<Image>();
        m_txtItem = transform.Find("item_num").GetComponent<Text>();
        m_txtStar = transform.Find("star_num").GetComponent<Text>();

        UGUIClickHandler.Get(m_goBtn).onPointerClick += OnClickGet;
    }

    protected override void OnSetData(object data)
    {
        m_data = data as RedstarData;

        ConfigEventWelfare welCfg = ConfigManager.GetConfig<ConfigEventWelfare>();
        m_welLine = welCfg.GetLine(m_data.welId);

        // Times drives the limit tag and Sign drives the out-of-print tag; a value of 0 hides the
        // tag.
        if (m_welLine.Times == 0)
        {
            ExtendFuncHelper.TrySetActive(m_goLmt, false);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goLmt, true);
        }

        if (m_welLine.Sign == 0)
        {
            ExtendFuncHelper.TrySetActive(m_goOutOfTime, false);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goOutOfTime, true);
        }

        ItemInfo itemInfo = m_welLine.Item[0];
        ConfigItemLine itemLine = ItemDataManager.GetItem(itemInfo.ID);

        ExtendFuncHelper.SetSprite(m_imgItem, ResourceManager.LoadIcon(itemLine.Icon), itemLine.SubType);
        m_imgItem.SetNativeSize();

        m_strItemName = itemLine.DispName + " ";
        if (itemInfo.cnt > 1)
        {
            m_strItemName = m_strItemName + "X" + itemInfo.cnt + " ";
        }

        // Day 0 adds a fixed suffix, a positive day adds the count, and a negative day adds
        // nothing; for example, cnt 2 with day 30 gives the name + " X2 " + " (30 д.)".
        if (itemInfo.day == 0)
        {
            m_strItemName += " (именн.)";
        }
        else if (itemInfo.day > 0)
        {
            m_strItemName += string.Format(" ({0} д.)", itemInfo.day);
        }

        m_txtItem.text = m_strItemName;
        // Condition[1] is shown as the star cost and also fills the confirmation text, so the
        // condition array needs at least two entries.
        m_txtStar.text = m_welLine.Condition[1].ToString();

        int welStatus = EventManager.GetWelfareStatus(m_data.welId); //福利状态
        // Every status other than received, including not completed, shows the normal exchange
        // button.
        if (welStatus == (int)EventManager.Event_Status.S_RECEIVED) //已领取不能领取
        {
            m_txtBtn.text = "Обменяно";
            Util.SetGrayShader(m_goBtn.GetComponent<Image>());
        }
        else
        {
            m_txtBtn.text = "Обмен";
            Util.SetNormalShader(m_goBtn.GetComponent<Image>());
        }
    }

    private void OnClickGet(GameObject target, PointerEventData eventData)
    {
        int welStatus = EventManager.GetWelfareStatus(m_data.welId); //福利状态

        if (welStatus == (int)EventManager.Event_Status.S_RECEIVED)
        {
            return;
        }
        else if (welStatus == (int)EventManager.Event_Status.S_UN_GET)
        {
            // Not completed shows a tip instead of a dialog; claimable and any other status go on
            // to confirmation.
            TipsManager.Instance.showTips("Мало красных звёзд, или не время события - обменять нельзя");
            return;
        }

        string tips = string.Format("Обменять {0} красных звезд на: {1}?", m_welLine.Condition[1], m_strItemName);
        UIManager.ShowTipPanel(tips, () =>
        {
            // Unlike the seven-day row, this does not change the cached status after sending.
            NetLayer.Send(new tos_player_get_event() { id = m_data.welId });

            ConfigEventWelfare welCfg = ConfigManager.GetConfig<ConfigEventWelfare>();
            ConfigEventWelfareLine welLine = welCfg.GetLine(m_data.welId);
            if (welLine != null)
            {
                PanelRewardItemTipsWithEffect.DoShow(welLine.Item, false);
            }
        });
    }

}
