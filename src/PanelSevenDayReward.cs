/*
 * Builds one row per ConfigSevenDaySignin line and marks each day as taken, takeable or not yet
 * reached, using the p_signin_data_toc the server sends. The static reply handlers reach the open
 * panel through m_instance, which is the instance constructed last. They update the
 * "SevenDayReward" bubble whether or not the panel is open. The take button is visible only while
 * CanTake holds, and a click sends a sign-in request of SIGN_TYPE_SEVEN_DAY. The reply refreshes
 * the rows and, if the panel is open, shows the reward of the day just taken.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The seven-day login rewards the hall offers. firstOpen is set at each login and cleared when
/// the hall opens the panel, so the hall offers it once a login. The days of ConfigSevenDaySignin
/// up to day_signin.signined_times are taken; the next one can be taken once a day.
/// </summary>
public class PanelSevenDayReward : BasePanel
{
    public static bool firstOpen = true;

    /// <summary>The sign-in type of the seven-day rewards in tos_player_sign_in (1 is the monthly one, 4 the cumulative one).</summary>
    const int SIGN_TYPE_SEVEN_DAY = 2;

    /// <summary>
    /// This field is static so the static Toc handlers can reach the panel. It is null until the
    /// panel is first constructed.
    /// </summary>
    static PanelSevenDayReward m_instance;

    DataGrid m_dataGrid;
    GameObject m_goTake;
    /// <summary>
    /// Holds the last CanTake result. The click handler checks it again, so a request is sent only
    /// while a day is takeable.
    /// </summary>
    bool m_canTake;

    public class SevenDayInfo
    {
        public ConfigSevenDaySigninLine m_config;
        public SevenDayRewardState m_state;
    }

    public PanelSevenDayReward()
    {
        m_instance = this;
        SetPanelPrefabPath("UI/Event/PanelSevenDayReward");
        AddPreLoadRes("UI/Event/PanelSevenDayReward", EResType.UI);
        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
    }

    public override void Init()
    {
        m_dataGrid = m_tran.Find("frame/daylist/content").gameObject.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(m_tran.Find("frame/daylist/content/item").gameObject, typeof(ItemSevenDayRender));
        m_dataGrid.autoSelectFirst = false;
        m_dataGrid.useClickEvent = false;
        m_goTake = m_tran.Find("frame/btnTake").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_goTake).onPointerClick += OnClickTake;
        UGUIClickHandler.Get(m_tran.Find("frame/close")).onPointerClick += OnClickClose;
    }

    public override void OnShow()
    {
        // The hall asks for the sign-in data as it opens the panel; the reply fills the days.
        UpdateView(null);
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

    void OnClickTake(GameObject target, PointerEventData eventData)
    {
        if (!m_canTake)
        {
            return;
        }
        NetLayer.Send(new tos_player_sign_in() { type = SIGN_TYPE_SEVEN_DAY });
    }

    void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    /// <summary>
    /// Row i maps to config line i. Rows below signined_times are Gained, the row at signined_times
    /// is UnGained only when CanTake holds, and the rest stay UnCompleted. With null data every row
    /// is UnCompleted and the button hides. Example: with 7 lines, signined_times 3 and the last
    /// sign-in yesterday, rows 0-2 are Gained, row 3 is UnGained and rows 4-6 are UnCompleted. The
    /// same data with a sign-in today leaves row 3 UnCompleted and hides the button.
    /// </summary>
    void UpdateView(p_signin_data_toc data)
    {
        ConfigSevenDaySigninLine[] lines = ConfigManager.GetConfig<ConfigSevenDaySignin>().m_dataArr;
        SevenDayInfo[] infos = new SevenDayInfo[lines.Length];
        bool canTake = CanTake(data);
        for (int i = 0; i < lines.Length; i++)
        {
            infos[i] = new SevenDayInfo() { m_config = lines[i], m_state = SevenDayRewardState.UnCompleted };
            if (data == null)
            {
                continue;
            }
            if (i < data.signined_times)
            {
                infos[i].m_state = SevenDayRewardState.Gained;
            }
            else if (i == data.signined_times && canTake)
            {
                infos[i].m_state = SevenDayRewardState.UnGained;
            }
        }
        m_dataGrid.Data = infos;
        m_canTake = canTake;
        ExtendFuncHelper.TrySetActive(m_goTake, canTake);
    }

    /// <summary>A day is left and none was taken today.</summary>
    static bool CanTake(p_signin_data_toc data)
    {
        // Counts outside the config range give false, so once the last line is taken
        // (signined_times 7 of 7 lines) nothing more is takeable.
        if (data == null || data.signined_times < 0 || data.signined_times >= ConfigManager.GetConfig<ConfigSevenDaySignin>().m_dataArr.Length)
        {
            return false;
        }
        // Only calendar dates are compared, as TimeUtil reckons them. A sign-in late one evening
        // therefore allows the next one right after midnight.
        return TimeUtil.GetTime(data.last_sginin_time).Date != TimeUtil.GetNowTime().Date;
    }

    static void Toc_player_signin_data(toc_player_signin_data data)
    {
        if (m_instance != null && m_instance.IsOpen())
        {
            m_instance.UpdateView(data.day_signin);
        }
        BubbleManager.SetBubble("SevenDayReward", CanTake(data.day_signin));
    }

    static void Toc_player_sign_in(toc_player_sign_in data)
    {
        if (data.type != SIGN_TYPE_SEVEN_DAY)
        {
            return;
        }
        BubbleManager.SetBubble("SevenDayReward", CanTake(data.data));
        if (m_instance == null || !m_instance.IsOpen())
        {
            return;
        }
        m_instance.UpdateView(data.data);
        // The day just taken is the last one signed.
        ConfigSevenDaySigninLine line = ConfigManager.GetConfig<ConfigSevenDaySignin>().GetLine(data.data.signined_times);
        // If the config line or the reward is missing, the popup is simply skipped.
        ConfigRewardLine reward = line != null ? ConfigManager.GetConfig<ConfigReward>().GetLine(line.Reward) : null;
        if (reward != null)
        {
            PanelRewardItemTipsWithEffect.DoShow(reward.ItemList, false);
        }
    }

    /// <summary>One day: its number, the first item of its reward and whether it is taken.</summary>
    class ItemSevenDayRender : ItemRender
    {
        Text m_txtDay;
        Image m_imgIcon;
        Text m_txtName;
        Text m_txtState;

        public override void Awake()
        {
            m_txtDay = transform.Find("day").GetComponent<Text>();
            m_imgIcon = transform.Find("icon").GetComponent<Image>();
            m_txtName = transform.Find("name").GetComponent<Text>();
            m_txtState = transform.Find("state").GetComponent<Text>();
        }

        protected override void OnSetData(object data)
        {
            SevenDayInfo info = data as SevenDayInfo;
            if (info == null)
            {
                return;
            }
            // The day label uses the config ID, not the row index.
            m_txtDay.text = "День " + info.m_config.ID;
            // The name is blanked first, so a reward with no items, or with an unknown first item,
            // leaves the name empty.
            m_txtName.text = "";
            ConfigRewardLine reward = ConfigManager.GetConfig<ConfigReward>().GetLine(info.m_config.Reward);
            if (reward != null && reward.ItemList.Length > 0)
            {
                ConfigItemLine item = ItemDataManager.GetItem(reward.ItemList[0].ID);
                if (item != null)
                {
                    ExtendFuncHelper.SetSprite(m_imgIcon, ResourceManager.LoadIcon(reward.ItemList[0].ID), item.SubType);
                    m_txtName.text = item.DispName + " x" + reward.ItemList[0].cnt;
                }
            }
            // UnCompleted and any other state show no label.
            switch (info.m_state)
            {
                case SevenDayRewardState.Gained:
                    m_txtState.text = "Уже получено";
                    break;
                case SevenDayRewardState.UnGained:
                    m_txtState.text = "Взять";
                    break;
                default:
                    m_txtState.text = "";
                    break;
            }
        }
    }
}
