/*
 * Shows one mission row. OnSetData fills the description, the done/config progress and the reward
 * grid, then shows the Get button, the done mark or the Go button according to the mission's
 * state. The two click handlers act on the SyncMission kept in m_mission, so they follow the data
 * most recently set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One mission of PlayerMissionData (a SyncMission): its text, progress and reward items; Get claims
/// a done mission's reward, Go leads to the mission's GoSystem.
/// </summary>
public class ItemMissionRender : ItemRender
{
    SyncMission m_mission;
    Text m_txtDesc;
    Text m_txtProgress;
    DataGrid m_rewardGrid;
    GameObject m_goGet;
    GameObject m_goGo;
    GameObject m_goDone;

    public override void Awake()
    {
        m_txtDesc = transform.Find("desc").GetComponent<Text>();
        m_txtProgress = transform.Find("progress").GetComponent<Text>();
        // The reward grid is built on a child of this row. Its rows use the template item found
        // under it, with no first-item selection and no click events.
        m_rewardGrid = transform.Find("rewardlist/content").gameObject.AddComponent<DataGrid>();
        m_rewardGrid.SetItemRender(transform.Find("rewardlist/content/item").gameObject, typeof(MissionRewardItemRender));
        m_rewardGrid.autoSelectFirst = false;
        m_rewardGrid.useClickEvent = false;
        m_goGet = transform.Find("btnGet").gameObject;
        m_goGo = transform.Find("btnGo").gameObject;
        m_goDone = transform.Find("done").gameObject;
        UGUIClickHandler.Get(m_goGet).onPointerClick += OnClickGet;
        UGUIClickHandler.Get(m_goGo).onPointerClick += OnClickGo;
    }

    protected override void OnSetData(object data)
    {
        m_mission = data as SyncMission;
        if (m_mission == null)
        {
            // Non-mission data returns before m_mission is used. Because m_mission is now null,
            // both buttons do nothing until real data is set.
            return;
        }
        int id = m_mission.m_iMissionId;
        m_txtDesc.text = PlayerMissionData.singleton.GetMissionDesc(id);
        m_txtProgress.text = m_mission.m_doneCount + "/" + m_mission.m_configCount;
        // The reward line is looked up by the mission's reward id. A missing line gives an empty
        // grid, so rewards from an earlier mission don't stay on a reused row.
        ConfigRewardLine reward = ConfigManager.GetConfig<ConfigReward>().GetLine(PlayerMissionData.singleton.GetMissionRewardId(id));
        m_rewardGrid.Data = reward != null ? reward.ItemList : new ItemInfo[0];
        // The three controls follow the state. DONE shows Get, GOTREWARD shows the done mark, and
        // a state ordered before DONE shows Go only if the mission has a non-empty GoSystem.
        ExtendFuncHelper.TrySetActive(m_goGet, m_mission.m_status == SyncMission.MISSION_STATE.DONE);
        ExtendFuncHelper.TrySetActive(m_goDone, m_mission.m_status == SyncMission.MISSION_STATE.GOTREWARD);
        ExtendFuncHelper.TrySetActive(m_goGo, m_mission.m_status < SyncMission.MISSION_STATE.DONE && PlayerMissionData.singleton.GetGoSystem(id) != "");
    }

    void OnClickGet(GameObject target, PointerEventData eventData)
    {
        // The state is checked again at click time. A mission that is no longer DONE sends no
        // reward request.
        if (m_mission != null && m_mission.m_status == SyncMission.MISSION_STATE.DONE)
        {
            PlayerMissionData.getMissionReward(m_mission.m_iMissionId);
        }
    }

    void OnClickGo(GameObject target, PointerEventData eventData)
    {
        if (m_mission != null)
        {
            UIManager.GotoPanel(PlayerMissionData.singleton.GetGoSystem(m_mission.m_iMissionId));
        }
    }
}
