using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event hub: a tab (ItemEventTitle) for each activity theme that has an open event, and the
/// view of the chosen tab beside it. A theme's view is PanelActivityFrameList for that theme; the
/// seven-happy-days tab shows PanelLoginSevenDay. Views without a panel only select their tab.
/// </summary>
public class PanelEvent : BasePanel
{
    public const string VIEW_ACCUMULATIVE_RECHARGE = "accumulative_recharge";
    public const string VIEW_RED_STAR = "red_star";
    public const string VIEW_7_HAPPY_DAY = "7_happy_day";

    DataGrid m_titleGrid;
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
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += (target, data) => HidePanel();
        AddEventListener(ActivityFrameDataManager.ACTIVITYFRAME_UPDATE_EVENT, UpdateTitles);
    }

    public override void OnShow()
    {
        UpdateTitles();
        if (m_titles.Count > 0)
            SwitchToView(m_titles[0].name);
    }

    public override void OnHide()
    {
        if (m_currentView != null)
            m_currentView.HidePanel();
        m_currentView = null;
        m_currentName = "";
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
                m_titles.Add(new EventTitleData() { id = theme.Id, name = theme.Id.ToString(), title = "", state = 0 });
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
        else
            m_currentView = null;
        m_currentName = name;
        if (last != null && last != m_currentView)
            last.HidePanel();
    }
}
