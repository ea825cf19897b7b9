/*
 * Pages through fight replay records. SendHistoryList asks for one page, built from
 * FightVideoManager's fight type and honor level, its ByCenter flag and the platform name.
 * Toc_record_history_list stores the page and page count the server returns, shows them as
 * "page/total" and fills the grid. Prev and next only ask for pages within those stored bounds.
 * Picking a record stores its id in FightVideoManager.m_curFightId, then pops
 * PanelFightVideoTeamInfo with the mode name, map, id and teams.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Fight replays; the hall's btnFightVideo shows it. Asks for the record list of FightVideoManager's
/// kind and honor level a page at a time and lists it; a record opens PanelFightVideoTeamInfo, whose
/// play button asks to watch it.
/// </summary>
public class PanelFightVideo : BasePanel
{
    DataGrid m_dataGrid;
    Text m_txtPage;
    /// <summary>
    /// m_page and m_totalPage change only when a reply arrives, not when a request is sent. A
    /// second click before the reply therefore asks for the same neighbouring page again.
    /// </summary>
    int m_page = 1;
    int m_totalPage = 1;

    public PanelFightVideo()
    {
        SetPanelPrefabPath("UI/FightVideo/PanelFightVideo");
        AddPreLoadRes("UI/FightVideo/PanelFightVideo", EResType.UI);
        AddPreLoadRes("Atlas/FightVideo", EResType.Atlas);
    }

    public override void Init()
    {
        m_dataGrid = m_tran.Find("frame/recordlist/content").gameObject.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(m_tran.Find("frame/recordlist/content/item").gameObject, typeof(ItemFightVideoRender));
        m_dataGrid.autoSelectFirst = false;
        m_txtPage = m_tran.Find("frame/page").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        m_dataGrid.onItemSelected += OnRecordSelected;
        UGUIClickHandler.Get(m_tran.Find("frame/prev")).onPointerClick += OnClickPrev;
        UGUIClickHandler.Get(m_tran.Find("frame/next")).onPointerClick += OnClickNext;
    }

    public override void OnShow()
    {
        // Every show starts again from page 1.
        SendHistoryList(1);
    }

    public override void OnHide()
    {
        // The team info is popped with no parent: entering the replay's fight destroys the panels,
        // and a parent's destruction would hide it, whose OnHide ends the replay (isPlayFight).
        PanelFightVideoTeamInfo teamInfo = UIManager.GetPanel<PanelFightVideoTeamInfo>();
        if (teamInfo != null && teamInfo.IsOpen())
        {
            teamInfo.HidePanel();
        }
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }

    void SendHistoryList(int page)
    {
        NetLayer.Send(new tos_record_history_list()
        {
            game_type = FightVideoManager.m_fightType,
            level = FightVideoManager.m_honorLevel,
            page = page,
            by_center = FightVideoManager.ByCenter(),
            platform = Driver.m_platform.ToString(),
        });
    }

    void OnClickPrev(GameObject target, PointerEventData eventData)
    {
        // For example, on page 3 of 5, prev asks for page 2 and next asks for page 4. On page 1,
        // prev sends nothing, and on page 5 of 5, next sends nothing.
        if (m_page > 1)
        {
            SendHistoryList(m_page - 1);
        }
    }

    void OnClickNext(GameObject target, PointerEventData eventData)
    {
        if (m_page < m_totalPage)
        {
            SendHistoryList(m_page + 1);
        }
    }

    void OnRecordSelected(object renderData)
    {
        p_record_history record = renderData as p_record_history;
        if (record == null)
        {
            return;
        }
        // The current fight id is set before the team info panel opens.
        FightVideoManager.m_curFightId = record.id;
        UIManager.PopPanel<PanelFightVideoTeamInfo>(new object[] { GetModeName(record.game_type), record.map, record.id, record.teams }, true, null);
    }

    static string GetModeName(string gameType)
    {
        ConfigGameRuleLine line = ConfigManager.GetConfig<ConfigGameRule>().GetLine(gameType);
        // When ConfigGameRule has no line for the game type, the raw game type string is shown
        // instead.
        return line != null ? line.Mode_Name : gameType;
    }

    void Toc_record_history_list(toc_record_history_list proto)
    {
        // The page label and both paging bounds come only from the server's answer.
        m_page = proto.page;
        m_totalPage = proto.total_page;
        m_txtPage.text = proto.page + "/" + proto.total_page;
        m_dataGrid.Data = proto.list;
    }

    /// <summary>One record: mode, map, the teams' names, when it was played and how often watched.</summary>
    class ItemFightVideoRender : ItemRender
    {
        Text m_txtMode;
        Text m_txtMap;
        Text m_txtTeams;
        Text m_txtTime;
        Text m_txtWatch;

        public override void Awake()
        {
            m_txtMode = transform.Find("mode").GetComponent<Text>();
            m_txtMap = transform.Find("map").GetComponent<Text>();
            m_txtTeams = transform.Find("teams").GetComponent<Text>();
            m_txtTime = transform.Find("time").GetComponent<Text>();
            m_txtWatch = transform.Find("watch").GetComponent<Text>();
        }

        protected override void OnSetData(object data)
        {
            p_record_history record = data as p_record_history;
            if (record == null)
            {
                return;
            }
            m_txtMode.text = GetModeName(record.game_type);
            // The map id is turned into a string to serve as the ConfigMapList key. A map missing
            // from the config shows an empty name.
            ConfigMapListLine map = ConfigManager.GetConfig<ConfigMapList>().GetLine(record.map.ToString());
            m_txtMap.text = map != null ? map.MapName : "";
            string teams = "";
            // Joins the team names with " - ", so teams "Alpha" and "Bravo" give "Alpha - Bravo".
            // A single team gets no separator.
            for (int i = 0; i < record.teams.Length; i++)
            {
                teams += (i > 0 ? " - " : "") + record.teams[i].name;
            }
            m_txtTeams.text = teams;
            // The play time is shown as day.month.year hours:minutes, with two-digit day and
            // month.
            m_txtTime.text = TimeUtil.GetTime(record.time).ToString("dd.MM.yyyy HH:mm");
            m_txtWatch.text = "Просмотров: " + record.watch_times;
        }
    }
}
