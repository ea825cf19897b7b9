/*
 * Renders one tab in the event panel's title list: it sets the label and an optional tag sprite,
 * names its GameObject after the data name, and decides whether the red-dot bubble shows. A click
 * forwards that GameObject name and the event id to PanelEvent to switch views. ResetBubble, which
 * is also public, picks its rule by the data name: activity themes, the red star view, the
 * seven-day view, or ordinary events.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;


public class ItemEventTitle : ItemRender
{
    /// <summary>
    /// These values are compared against EventTitleData.state; a state outside 0 to 3 keeps the tag
    /// visible with its previous sprite.
    /// </summary>
    private enum STATE
    {
        S_NONE = 0, //无标签
        S_NEW = 1,  //上新
        S_TIME = 2, //限时
        S_HOT = 3,  //热度
    }

    private EventTitleData m_data;
    private Text m_txtTitle;
    private Image m_imgState;
    private GameObject m_goState;
    private GameObject m_goBubble;

    public override void Awake()
    {
        m_txtTitle = transform.Find("label").GetComponent<Text>();
        m_imgState = transform.Find("state").GetComponent<Image>();
        m_goState = transform.Find("state").gameObject;
        m_goBubble = transform.Find("bubble_tip").gameObject;


        UGUIClickHandler.Get(transform).onPointerClick += OnTabBtnClick;
    }

    protected override void OnSetData(object data)
    {
        m_data = data as EventTitleData;
        // The click handler passes target.name, so this renaming is what tells PanelEvent which
        // view to open.
        transform.gameObject.name = m_data.name;
        m_txtTitle.text = m_data.title;

        // The tag is turned on first because an earlier S_NONE may have hidden it.
        ExtendFuncHelper.TrySetActive(m_goState, true);

        if (m_data.state == (int)STATE.S_NONE)
        {
            ExtendFuncHelper.TrySetActive(m_goState, false);
        }
        else if (m_data.state == (int)STATE.S_NEW)
        {
            ExtendFuncHelper.SetSprite(m_imgState, ResourceManager.LoadSprite("Event", "new"));
        }
        else if (m_data.state == (int)STATE.S_TIME)
        {
            ExtendFuncHelper.SetSprite(m_imgState, ResourceManager.LoadSprite("Event", "time"));
        }
        else if (m_data.state == (int)STATE.S_HOT)
        {
            ExtendFuncHelper.SetSprite(m_imgState, ResourceManager.LoadSprite("Event", "hot"));
        }

        ResetBubble();
    }

    private void OnTabBtnClick(GameObject target, PointerEventData eventData)
    {
        PanelEvent panel = UIManager.GetPanel<PanelEvent>();
        panel.OnSwitchToView(target.name, this, m_data.id);
    }

    //****************************************************************
    //** desc: 小红点检索
    //****************************************************************
    public void ResetBubble()
    {
        int nActIndex = 0;
        // A purely numeric name is an activity theme index, and its bubble comes from
        // ActivityFrameDataManager.
        if (int.TryParse(m_data.name, out nActIndex))
        {
            ExtendFuncHelper.TrySetActive(m_goBubble, ActivityFrameDataManager.activityThemeHasBubble(nActIndex));
            return;
        }

        if (m_data.name == PanelEvent.VIEW_RED_STAR)
        {
            ExtendFuncHelper.TrySetActive(m_goBubble, false);
            return;
        }

        //由于每日7日有7天，故要轮训处理
        ConfigEvent cfg = ConfigManager.GetConfig<ConfigEvent>();
        //处理7日福利
        if (m_data.name == PanelEvent.VIEW_7_HAPPY_DAY)
        {
            // Checks the seven consecutive event ids starting at m_data.id, using only the first
            // welfare id of each; for example, id 100 checks 100 through 106.
            for (int i = 0; i < 7; ++i)
            {
                ConfigEventLine line = cfg.GetLine(m_data.id + i);
                if (line != null && line.EventId != 0 && line.Welfare != null && line.Welfare.Length != 0 &&
                    EventManager.HasWelfare(line.Welfare[0]))//7日福利只有一个元素
                {
                    ExtendFuncHelper.TrySetActive(m_goBubble, true);
                    return;
                }
            }
        }

        // The seven-day view reaches this point when none of its days is claimable, and so does
        // every other non-numeric name except the red star view.
        ConfigEventLine eventLine = cfg.GetLine(m_data.id);
        // Returning here leaves the bubble untouched, so it keeps whatever visibility it had
        // before.
        if (eventLine == null || eventLine.EventId == 0 || eventLine.Welfare == null || eventLine.Welfare.Length == 0)
            return;

        for (int i = 0; i < eventLine.Welfare.Length; ++i)
        {
            if (EventManager.HasWelfare(eventLine.Welfare[i]))
            {
                ExtendFuncHelper.TrySetActive(m_goBubble, true);
                return;
            }
        }
        ExtendFuncHelper.TrySetActive(m_goBubble, false);
    }
}
