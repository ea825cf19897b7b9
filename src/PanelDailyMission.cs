using System.Collections.Generic;

/// <summary>
/// Daily missions; PanelMissionEntry pops it as its daily tab. Lists the daily and event missions
/// of PlayerMissionData with their progress and reward; a done one is claimed, an open one leads to
/// its GoSystem.
/// </summary>
public class PanelDailyMission : BasePanel
{
    DataGrid m_dataGrid;

    public PanelDailyMission() : this("UI/Mission/PanelDailyMission")
    {
    }

    protected PanelDailyMission(string prefabPath)
    {
        SetPanelPrefabPath(prefabPath);
        AddPreLoadRes(prefabPath, EResType.UI);
        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
    }

    public override void Init()
    {
        m_dataGrid = m_tran.Find("frame/missionlist/content").gameObject.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(m_tran.Find("frame/missionlist/content/item").gameObject, typeof(ItemMissionRender));
        m_dataGrid.autoSelectFirst = false;
        m_dataGrid.useClickEvent = false;
    }

    public override void InitEvent()
    {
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

    protected virtual List<int> GetMissionList()
    {
        List<int> list = new List<int>(PlayerMissionData.singleton.GetDailyMissionList());
        list.AddRange(PlayerMissionData.singleton.GetDailyEventMissonList());
        return list;
    }

    void UpdateView()
    {
        List<int> ids = GetMissionList();
        object[] missions = new object[ids.Count];
        for (int i = 0; i < ids.Count; i++)
        {
            missions[i] = PlayerMissionData.singleton.GetMission(ids[i]);
        }
        m_dataGrid.Data = missions;
    }
}
