/*
 * Hosts two tabs, daily missions and achievements, as a container. A tab click pops the matching
 * child panel on the POP layer, passing this panel, and hides the other child; hiding this panel
 * hides both. OnShow marks the hall's mission button, lets a "mission" parameter select the daily
 * tab and shows the child matching the toggles. It also refreshes the two bubble tips. The bubbles
 * also refresh on each proxy_daily_mission_data_updated event, which PlayerMissionData dispatches
 * after a full sync or a non-delete change.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class PanelMissionEntry : BasePanel
{
    Toggle m_toggleDailyMission;
    Toggle m_toggleAchieve;
    GameObject m_goMissionBubble;
    GameObject m_goAchieveBubble;

    public PanelMissionEntry()
    {
        SetPanelPrefabPath("UI/Mission/PanelMissionAndAchieve");

        AddPreLoadRes("UI/Mission/PanelMissionAndAchieve", EResType.UI);
        AddPreLoadRes("Atlas/Hall", EResType.Atlas);
        AddPreLoadRes("Atlas/Package", EResType.Atlas);
        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
    }

    public override void Init()
    {
        m_toggleDailyMission = m_tran.Find("frame/dailymission").GetComponent<Toggle>();
        m_toggleAchieve = m_tran.Find("frame/achieve").GetComponent<Toggle>();
        m_goMissionBubble = m_tran.Find("frame/dailymission/bubble_tip").gameObject;
        m_goAchieveBubble = m_tran.Find("frame/achieve/bubble_tip").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("frame/dailymission")).onPointerClick += OnClickShowDailyMission;
        UGUIClickHandler.Get(m_tran.Find("frame/achieve")).onPointerClick += OnClickShowAchieve;

        AddEventListener("proxy_daily_mission_data_updated", OnUpdateNotice);
    }

    public override void OnShow()
    {
        PanelHall panelHall = UIManager.GetPanel<PanelHall>();
        // The hall's mission button is marked only when the hall panel exists and is open.
        if (panelHall != null && panelHall.IsOpen()) {
            panelHall.CheckChosen(panelHall.m_btgMission);
        }

        if (HasParams())
        {
            // Only the string "mission" changes the tab; m_params[0] must be a string or the cast
            // throws, and any other value keeps the toggles as they were.
            string missionType = (string)m_params[0];
            if (missionType == "mission")
            {
                m_toggleDailyMission.isOn = true;
            }
        }

        // The achievement toggle alone decides the tab, so daily missions show unless that toggle
        // is still on from an earlier visit or click.
        if (m_toggleAchieve.isOn)
        {
            ShowDailyMission(false);
            ShowAchieve(true);
        }
        else
        {
            ShowDailyMission(true);
            ShowAchieve(false);
        }

        OnUpdateNotice();

        // Clears the PvP room list's filter rule each time this panel shows, if that panel has
        // been created.
        if (UIManager.GetPanel<PanelPvpRoomList>() != null)
        {
            UIManager.GetPanel<PanelPvpRoomList>().m_filterRule = "";
        }
    }

    public override void OnHide()
    {
        PanelDailyMission dailyMissionPanel = UIManager.GetPanel<PanelDailyMission>();
        PanelAchievement panelAchievement = UIManager.GetPanel<PanelAchievement>();
        if (dailyMissionPanel != null)
        {
            dailyMissionPanel.HidePanel();
        }

        if (panelAchievement != null)
        {
            panelAchievement.HidePanel();
        }
    }

    public override void OnBack()
    {
        // Back navigation opens PanelHallBattle.
        UIManager.ShowPanel<PanelHallBattle>();
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }

    void OnClickShowDailyMission(GameObject target, PointerEventData eventData)
    {
        ShowDailyMission(true);
        ShowAchieve(false);
    }

    void OnClickShowAchieve(GameObject target, PointerEventData eventData)
    {
        ShowDailyMission(false);
        ShowAchieve(true);
    }

    /// <summary>
    /// Hiding only looks the child panel up and does nothing if it was never created; ShowAchieve
    /// works the same way for achievements.
    /// </summary>
    void ShowDailyMission(bool bShow)
    {
        if (bShow)
        {
            UIManager.PopPanel<PanelDailyMission>(null, false, this, LayerType.POP);
        }
        else
        {
            PanelDailyMission panel = UIManager.GetPanel<PanelDailyMission>();
            if (panel != null)
            {
                panel.HidePanel();
            }
        }
    }

    void ShowAchieve(bool bShow)
    {
        if (bShow)
        {
            UIManager.PopPanel<PanelAchievement>(null, false, this, LayerType.POP);
        }
        else
        {
            PanelAchievement panel = UIManager.GetPanel<PanelAchievement>();
            if (panel != null)
            {
                panel.HidePanel();
            }
        }
    }

    /// <summary>
    /// Each bubble shows only while its count is above zero: reward_num counts non-new-hand
    /// missions in the DONE state, and PlayerAchieveData.m_rewardNum does the same for
    /// achievements.
    /// </summary>
    protected void OnUpdateNotice()
    {
        if (PlayerMissionData.singleton.reward_num > 0)
        {
            ExtendFuncHelper.TrySetActive(m_goMissionBubble, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goMissionBubble, false);
        }

        if (PlayerAchieveData.m_rewardNum > 0)
        {
            ExtendFuncHelper.TrySetActive(m_goAchieveBubble, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goAchieveBubble, false);
        }
    }
}
