using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event hub: a tab (ItemEventTitle) for each activity theme that has an open event, and the
/// view of the chosen tab beside it. A theme's PageType names its view: a list or exchange theme
/// shows PanelActivityFrameList for that theme (the tab is named by the theme id); the other
/// themes' tabs are named by their PageType, a view panel of the event screen (PanelHalloween1,
/// PanelItemDropDouble, PanelActivityFrameOneDollar), the seven-happy-days view (PanelLoginSevenDay
/// and its days' rows) or the red-star exchange rows, given the theme's first event. Opened
/// with 1 or 2 it goes to the new-player or the old-player theme.
/// </summary>
public class PanelEvent : BasePanel
{
    public const string VIEW_ACCUMULATIVE_RECHARGE = "accumulative_recharge";
    public const string VIEW_RED_STAR = "red_star";
    public const string VIEW_7_HAPPY_DAY = "7_happy_day";

    DataGrid m_titleGrid;
    DataGrid m_redStarGrid;
    DataGrid m_happyDayGrid;
    List<EventTitleData> m_titles = new List<EventTitleData>();
    BasePanel m_currentView;
    string m_currentName = "";

    public PanelEvent()
    {
        SetPanelPrefabPath("UI/Event/PanelEvent");
        AddPreLoadRes("UI/Event/PanelEvent", EResType.UI);
        AddPreLoadRes("Atlas/Event", EResType.Atlas);
    }

    public override void Init()
    {
        m_titleGrid = m_tran.Find("titles/content").gameObject.AddComponent<DataGrid>();
        m_titleGrid.SetItemRender(m_tran.Find("titles/content/item").gameObject, typeof(ItemEventTitle));
        m_titleGrid.autoSelectFirst = false;
        m_titleGrid.useClickEvent = false;
        m_redStarGrid = m_tran.Find("red_star/list/content").gameObject.AddComponent<DataGrid>();
        m_redStarGrid.SetItemRender(m_tran.Find("red_star/list/content/item").gameObject, typeof(ItemRedstar));
        m_happyDayGrid = m_tran.Find("7_happy_day/list/content").gameObject.AddComponent<DataGrid>();
        m_happyDayGrid.SetItemRender(m_tran.Find("7_happy_day/list/content/item").gameObject, typeof(Item7HappyDay));
        ShowRows(null);
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += (target, data) => HidePanel();
        AddEventListener(ActivityFrameDataManager.ACTIVITYFRAME_UPDATE_EVENT, UpdateTitles);
        AddEventListener("ui_bubble_change", OnEventListUpdate);
    }

    /// <summary>
    /// A new event list (or welfare state) redraws the tabs' badges and the rows of the tab on show.
    /// </summary>
    void OnEventListUpdate()
    {
        UpdateTitles();
        EventTitleData data = m_titles.Find(title => title.name == m_currentName);
        if (data != null && (m_currentName == VIEW_RED_STAR || m_currentName == VIEW_7_HAPPY_DAY))
            ShowRows(m_currentName, data.id);
    }

    public override void OnShow()
    {
        UpdateTitles();
        string view = HasParams() && m_params[0] is int ? PlayerThemeView((int)m_params[0]) : null;
        if (view != null && HasChildPanel(view))
            SwitchToView(view);
        else if (m_titles.Count > 0)
            SwitchToView(m_titles[0].name);
    }

    /// <summary>
    /// The tab of the theme that holds the new-player (1: ids 10000-19999) or old-player (2: ids
    /// 8000-9999) events, as ActivityFrameDataManager tells them apart.
    /// </summary>
    string PlayerThemeView(int kind)
    {
        foreach (ConfigEventThemeLine theme in ConfigManager.GetConfig<ConfigEventTheme>().m_dataArr)
        {
            if (theme.EventList == null)
                continue;
            foreach (int eventId in theme.EventList)
            {
                if ((kind == 1 && eventId / 10000 == 1) || (kind == 2 && eventId > 7999 && eventId < 10000))
                    return ViewName(theme);
            }
        }
        return null;
    }

    static string ViewName(ConfigEventThemeLine theme)
    {
        if (string.IsNullOrEmpty(theme.PageType) || theme.PageType == "List" || theme.PageType == ActivityFrameDataManager.EVENTTHEME_PAGETTYPE_EXCHANGE)
            return theme.Id.ToString();
        return theme.PageType;
    }

    public override void OnHide()
    {
        if (m_currentView != null)
            m_currentView.HidePanel();
        m_currentView = null;
        m_currentName = "";
        ShowRows(null);
    }

    /// <summary>
    /// A theme is listed while any of its events is open.
    /// </summary>
    void UpdateTitles()
    {
        m_titles.Clear();
        foreach (ConfigEventThemeLine theme in ConfigManager.GetConfig<ConfigEventTheme>().m_dataArr)
        {
            if (theme.EventList == null)
                continue;
            foreach (int eventId in theme.EventList)
            {
                if (!ActivityFrameDataManager.isEventOpen(eventId))
                    continue;
                string name = ViewName(theme);
                m_titles.Add(new EventTitleData() { id = name == theme.Id.ToString() ? theme.Id : theme.EventList[0], name = name, title = "", state = 0 });
                break;
            }
        }
        m_titleGrid.Data = m_titles.ToArray();
    }

    public bool HasChildPanel(string name)
    {
        return m_titles.Exists(title => title.name == name);
    }

    public void SwitchToView(string name)
    {
        EventTitleData data = m_titles.Find(title => title.name == name);
        if (data != null)
            OnSwitchToView(name, null, data.id);
    }

    /// <summary>
    /// Shows the view of a tab (its name and event id), hiding the one shown before.
    /// </summary>
    public void OnSwitchToView(string name, ItemEventTitle title, int id)
    {
        if (name == m_currentName && m_currentView != null && m_currentView.IsOpen())
            return;
        BasePanel last = m_currentView;
        int themeId;
        if (int.TryParse(name, out themeId))
            m_currentView = UIManager.PopPanel<PanelActivityFrameList>(new object[] { themeId }, false, this, LayerType.POP, 0f);
        else if (name == VIEW_7_HAPPY_DAY)
            m_currentView = UIManager.PopPanel<PanelLoginSevenDay>(new object[] { title, id }, false, this, LayerType.POP, 0f);
        else if (name == "PanelHalloween1")
            m_currentView = UIManager.PopPanel<PanelHalloween1>(null, false, this, LayerType.POP, 0f);
        else if (name == "PanelItemDropDouble")
            m_currentView = UIManager.PopPanel<PanelItemDropDouble>(null, false, this, LayerType.POP, 0f);
        else if (name == "PanelActivityFrameOneDollar")
            m_currentView = UIManager.PopPanel<PanelActivityFrameOneDollar>(null, false, this, LayerType.POP, 0f);
        else
            m_currentView = null;
        m_currentName = name;
        ShowRows(name == VIEW_RED_STAR || name == VIEW_7_HAPPY_DAY ? name : null, id);
        if (last != null && last != m_currentView)
            last.HidePanel();
    }

    /// <summary>
    /// The rows of the red-star view (one ItemRedstar for each welfare of the event) or of the
    /// seven happy days (one Item7HappyDay a day, the days' events following each other from id).
    /// </summary>
    void ShowRows(string name, int id = 0)
    {
        m_tran.Find(VIEW_RED_STAR).gameObject.TrySetActive(name == VIEW_RED_STAR);
        m_tran.Find(VIEW_7_HAPPY_DAY).gameObject.TrySetActive(name == VIEW_7_HAPPY_DAY);
        ConfigEvent cfg = ConfigManager.GetConfig<ConfigEvent>();
        if (name == VIEW_RED_STAR)
        {
            List<RedstarData> stars = new List<RedstarData>();
            ConfigEventLine line = cfg.GetLine(id);
            if (line != null && line.Welfare != null)
                foreach (int welId in line.Welfare)
                    stars.Add(new RedstarData() { welId = welId });
            m_redStarGrid.Data = stars.ToArray();
        }
        else if (name == VIEW_7_HAPPY_DAY)
        {
            List<SevenHappyDayData> days = new List<SevenHappyDayData>();
            for (int i = 0; i < 7; ++i)
            {
                ConfigEventLine line = cfg.GetLine(id + i);
                if (line != null && line.Welfare != null && line.Welfare.Length != 0)
                    days.Add(new SevenHappyDayData() { id = id + i, welId = line.Welfare[0] });
            }
            m_happyDayGrid.Data = days.ToArray();
        }
    }
}
