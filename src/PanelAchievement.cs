/*
 * Lists every ConfigAchievement line with the player's state for it, using a grid of
 * ItemAchievementRender rows. The grid is built once in Init and refilled in OnShow and whenever
 * the "proxy_daily_mission_data_updated" event arrives. Each row looks up its own state in
 * PlayerAchieveData.m_dicAchievement when it is set, and when its Get button is clicked. The empty
 * lifecycle overrides mean hiding or leaving the panel keeps the grid as it is.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Achievement list; PanelMissionEntry pops it as its achievement tab. Lists the ConfigAchievement
/// lines with their state from PlayerAchieveData; a finished one's reward is taken with Get.
/// </summary>
public class PanelAchievement : BasePanel
{
    DataGrid m_dataGrid;

    public PanelAchievement()
    {
        // The prefab path and the preload entry name the same UI resource, so it is loaded before
        // the panel is built.
        SetPanelPrefabPath("UI/Mission/PanelAchievement");
        AddPreLoadRes("UI/Mission/PanelAchievement", EResType.UI);
    }

    public override void Init()
    {
        m_dataGrid = m_tran.Find("frame/achievelist/content").gameObject.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(m_tran.Find("frame/achievelist/content/item").gameObject, typeof(ItemAchievementRender));
        // Rows are not selected or clicked as a whole; only the Get button inside a row reacts.
        m_dataGrid.autoSelectFirst = false;
        m_dataGrid.useClickEvent = false;
    }

    public override void InitEvent()
    {
        // The name is a string literal rather than a GameEvent constant, so the sender must use
        // exactly this spelling. UpdateView takes no arguments, so only the zero-argument dispatch
        // of this name reaches it.
        AddEventListener("proxy_daily_mission_data_updated", UpdateView);
    }

    public override void OnShow()
    {
        UpdateView();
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

    void UpdateView()
    {
        // The whole config array is handed over each time. Each row reads the player's state again
        // when its data is set, so a refresh also picks up changed states.
        m_dataGrid.Data = ConfigManager.GetConfig<ConfigAchievement>().m_dataArr;
    }

    /// <summary>One achievement and its state; Get asks for the reward of a finished one.</summary>
    class ItemAchievementRender : ItemRender
    {
        ConfigAchievementLine m_config;
        Text m_txtName;
        Text m_txtState;
        GameObject m_goGet;

        public override void Awake()
        {
            m_txtName = transform.Find("name").GetComponent<Text>();
            m_txtState = transform.Find("state").GetComponent<Text>();
            m_goGet = transform.Find("btnGet").gameObject;
            UGUIClickHandler.Get(m_goGet).onPointerClick += OnClickGet;
        }

        protected override void OnSetData(object data)
        {
            // Non-achievement data leaves the row's texts as they were.
            m_config = data as ConfigAchievementLine;
            if (m_config == null)
            {
                return;
            }
            m_txtName.text = "Достижение " + m_config.ID;
            Achieve_Stat stat = GetStat();
            // The default case covers AS_UN_START, which is what GetStat returns for an
            // achievement without a record, and any other value.
            switch (stat)
            {
                case Achieve_Stat.AS_IN_PROGRESS:
                    m_txtState.text = "Выполняется";
                    break;
                case Achieve_Stat.AS_UN_GET:
                    m_txtState.text = "Выполнено";
                    break;
                case Achieve_Stat.AS_GETTED:
                    m_txtState.text = "Уже получено";
                    break;
                default:
                    m_txtState.text = "Не открыто";
                    break;
            }
            // Get is shown only for an achievement that is finished but not yet collected.
            ExtendFuncHelper.TrySetActive(m_goGet, stat == Achieve_Stat.AS_UN_GET);
        }

        Achieve_Stat GetStat()
        {
            p_achievement achieve;
            if (PlayerAchieveData.m_dicAchievement.TryGetValue(m_config.ID, out achieve))
            {
                // The server record's stat number is cast straight to Achieve_Stat.
                return (Achieve_Stat)achieve.stat;
            }
            return Achieve_Stat.AS_UN_START;
        }

        void OnClickGet(GameObject target, PointerEventData eventData)
        {
            // The state is read again at click time. A reward that has already been collected, or
            // a row without config, sends nothing. The row itself changes only when UpdateView
            // sets its data again.
            if (m_config != null && GetStat() == Achieve_Stat.AS_UN_GET)
            {
                NetLayer.Send(new tos_player_get_achieve_reward() { id = m_config.ID });
            }
        }
    }
}
