/*
 * Keeps the client's mission state in one singleton. Server mission data is merged into a
 * SyncMission cache keyed by id. Missions are also sorted into id lists for daily, daily event,
 * new-hand, hero card and VIP missions. Two counters track DONE missions and drive the NewHandTask
 * bubble and the mission panel bubbles. On main_player_join the full list is requested;
 * Toc_player_mission_data resets the counts from it. Toc_player_modify_mission applies single
 * changes. Static helpers that read singleton need the constructor to have run first.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One mission's client state, holding the configured target count, the progress reached and a
/// status; GetMission creates it with zero progress and CANNTDO when the server has not sent it.
/// </summary>
public class SyncMission {
    /// <summary>
    /// The server's numeric status is cast straight into this enum, so the values must match it;
    /// status 2 is DONE, the state the reward counters track.
    /// </summary>
    public enum MISSION_STATE {
        CANNTDO = -1,
        ACCEPT = 0,
        DOING = 1,
        DONE = 2,
        GOTREWARD = 3
    }

    public int m_iMissionId; //任务id
    public int m_configCount; //总进度
    public int m_doneCount; //已经完成进度
    public MISSION_STATE m_status; //任务状态
}

public class PlayerMissionData
{
    /// <summary>
    /// Values are compared with ConfigMissionLine.Type. Hero types 11 to 13 map to hero task types
    /// 1 to 3. Any type above VIP_START maps to a VIP task type of type minus 100, so 103 gives 3,
    /// while exactly 100 is not VIP.
    /// </summary>
    public enum MISSION_TYPE
    {
        NONE,
        DAILY,//日常任务
        NEWHAND_LEVEL, //关卡
        NEWHAND_OTHER,
        PRIMARY,//主线
        BRANCH,//支线

        HERONORMAL = 11,
        HEROSUPER = 12,
        HEROLEGEND = 13,
        VIP_START = 100,

    }

    public enum TASKNEWHAND_TYPE
    {
        LEVEL = 1,
        OTHER,
    }

    /// <summary>
    /// Only DEALTYPE_DEL is tested in ServerSyncMissiondata, so add, update and any other string
    /// all take the insert path.
    /// </summary>
    public const string DEALTYPE_ADD = "add";
    public const string DEALTYPE_DEL = "del";
    public const string DEALTYPE_UPDATE = "update";

    public static PlayerMissionData singleton;
    private ConfigMission m_configMissionData;
    private List<int> m_dailyMissionList; //日常
    private List<int> m_dailyEventMissionList; //活动
    private List<int> m_newHandMissionList;//新手 除等级外

    /// <summary>
    /// Keyed by hero task type 1 to 3, each list holding the ids of missions of exactly that type.
    /// </summary>
    private Dictionary<int, List<int>> m_heroCardMissionDIC;//英雄卡
    /// <summary>
    /// A mission of VIP task type t is listed under every key from t up to ConfigVip's max id, so
    /// type 2 with max 5 is stored under keys 2, 3, 4 and 5, and each level's list also holds
    /// lower-level missions.
    /// </summary>
    private Dictionary<int, List<int>> m_vipMissionDIC;//VIP卡

    //头顶显示的
    public int reward_num;
    /// <summary>
    /// Counts DONE new-hand missions, while reward_num counts DONE missions of all other types; a
    /// full sync recounts both, and event-firing changes move them by one.
    /// </summary>
    public int reward_newHandNum;
    private Dictionary<int, SyncMission> m_syncMissionData;

    public PlayerMissionData()
    {
        // A second construction only logs an error and then replaces singleton, so the last
        // instance wins.
        if (singleton != null)
            Logger.Error("PlayerMissionData is a singleton");

        singleton = this;
        Init();
    }

    void Init()
    {
        m_dailyMissionList = new List<int>();
        m_dailyEventMissionList = new List<int>();
        m_newHandMissionList = new List<int>();
        m_syncMissionData = new Dictionary<int, SyncMission>();
        m_heroCardMissionDIC = new Dictionary<int, List<int>>();
        m_vipMissionDIC = new Dictionary<int, List<int>>();


        m_configMissionData = ConfigManager.GetConfig<ConfigMission>();
        GameDispatcher.AddEventListener<toc_login_select>("main_player_join", OnMainPlayerJoin);
    }

    //客户端用 部分任务服务端不会主动发下来 根据服务器发下来的任务数据临时创建一份自己要显示的
    public SyncMission GetMission(int id)
    {
        // On a cache miss with a known config line, a placeholder is created and stored, so later
        // calls return the same object; an id with no config line returns null and stores nothing.
        SyncMission mission = null;

        if (m_syncMissionData.TryGetValue(id, out mission))
        {
            return mission;
        }

        ConfigMissionLine line = m_configMissionData.GetLine(id);
        if (line == null)
        {
            return null;
        }

        mission = new SyncMission();
        mission.m_iMissionId = id;
        mission.m_configCount = line.Count;
        mission.m_doneCount = 0;
        mission.m_status = SyncMission.MISSION_STATE.CANNTDO;

        m_syncMissionData.Add(id, mission);

        return mission;
    }

    public ConfigMissionLine GetMissionCfg(int id)
    {
        ConfigMissionLine line = m_configMissionData.GetLine(id);
        return line;
    }

    public string GetMissionDesc(int id)
    {
        ConfigMissionLine line = m_configMissionData.GetLine(id);
        if (line == null)
        {
            return "";
        }

        return line.Desc;
    }

    public string GetMissionRewardId(int id)
    {
        ConfigMissionLine line = m_configMissionData.GetLine(id);
        if (line == null)
        {
            return "";
        }

        return line.RewardId;
    }

    public string GetMissionIcon(int id)
    {
        ConfigMissionLine line = m_configMissionData.GetLine(id);
        if (line == null)
        {
            return "";
        }

        return line.Icon;
    }


    public bool isHasNewHandMission()
    {
        return m_newHandMissionList.Count > 0;
    }

    /// <summary>
    /// Returns the stored list itself, so callers see later syncs, and any change they make alters
    /// this state.
    /// </summary>
    public List<int> GetNewHandMissionList()
    {
        return m_newHandMissionList;
    }

    public List<int> GetDailyMissionList()
    {
        return m_dailyMissionList;
    }

    public List<int> GetHeroMissionList()
    {
        List<int> heroMissionList = new List<int>();

        // Only the player's highest hero card type is used; a type of zero or below, or one with
        // no missions, gives a new empty list.
        int maxHeroCardtype = (int)HeroCardDataManager.getHeroMaxCardType();
        if (maxHeroCardtype > 0)
        {
            if (null != m_heroCardMissionDIC && m_heroCardMissionDIC.ContainsKey(maxHeroCardtype))
            {
                heroMissionList = m_heroCardMissionDIC[maxHeroCardtype];
            }
        }

        return heroMissionList;
    }

    public List<int> GetVipMissionList()
    {
        List<int> vipMissionList = new List<int>();

        // Level 0 gives an empty list; for a level within ConfigVip's max id, one lookup gives the
        // missions of that level and every lower one, because of how the VIP lists are filled.
        int vip_level = PlayerSystem.roleData.vip_level;
        if (vip_level > 0)
        {
            if (null != m_vipMissionDIC && m_vipMissionDIC.ContainsKey(vip_level))
            {
                vipMissionList = m_vipMissionDIC[vip_level];
            }
        }

        return vipMissionList;
    }

    public List<int> GetDailyEventMissonList()
    {
		return m_dailyEventMissionList;
    }

    public string GetGoSystem(int id)
    {
        ConfigMissionLine line = m_configMissionData.GetLine(id);
        if (line == null)
        {
            return "";
        }

        return line.GoSystem;
    }
    //tos
    public static void getMissionReward(int missionId)
    {
        tos_player_get_mission_reward msg = new tos_player_get_mission_reward();
        msg.mission_id = missionId;
        NetLayer.Send(msg);
    }
    //toc
    static void Toc_player_get_mission_reward(toc_player_get_mission_reward data)
    {
        // The reward taken is the mission's reward line; its state arrives by toc_player_modify_mission.
        ConfigRewardLine reward = ConfigManager.GetConfig<ConfigReward>().GetLine(singleton.GetMissionRewardId(data.mission_id));
        // The popup appears only when a reward line is found, and it receives that line's item
        // list.
        if (reward != null)
        {
            UIManager.PopPanel<PanelMissionComplete>(reward.ItemList);
        }
    }

    static void Toc_player_mission_data(toc_player_mission_data data)
    {
        // The new-hand list and both counters start again from empty, but the daily, event, hero
        // and VIP collections and the cache are kept and only added to here.
        singleton.m_newHandMissionList = new List<int>();
        p_mission_data_toc[] datas = data.missions;
        singleton.reward_num = 0;
        singleton.reward_newHandNum = 0;
        // Each mission is merged with the default add type and no event, and counted when its
        // status is 2; statuses 2, 3 and 2 on non-new-hand missions give reward_num 2.
        for (int i = 0; i < datas.Length; i++)
        {
            p_mission_data_toc missionData = datas[i];
            singleton.ServerSyncMissiondata(missionData);

            if (isNewHandTask(missionData.id))
            {
                singleton.reward_newHandNum += missionData.status == 2 ? 1 : 0;
            }
            else
            {
                singleton.reward_num += missionData.status == 2 ? 1 : 0;
            }
        }

        if (singleton.reward_newHandNum > 0)
        {
            BubbleManager.SetBubble("NewHandTask", true, true);
        }
        else
        {
           BubbleManager.SetBubble("NewHandTask", false, true);
        }

        // PanelMissionEntry listens for this event to refresh its bubbles.
        GameDispatcher.Dispatch("proxy_daily_mission_data_updated");
    }


    public static int getHeroTaskType(int missionId)
    {
        int taskType = -1;
        ConfigMissionLine line = singleton.m_configMissionData.GetLine(missionId);
        if (line == null)
        {
            return taskType;
        }

        // Any non-hero type, or a missing config line, gives -1.
        switch (line.Type)
        {
            case (int)MISSION_TYPE.HERONORMAL:
                taskType = 1;
                break;
            case (int)MISSION_TYPE.HEROSUPER:
                taskType = 2;
                break;
            case (int)MISSION_TYPE.HEROLEGEND:
                taskType = 3;
                break;
        }

        return taskType;
    }

    public static int getVipTaskType(int missionId)
    {
        int taskType = -1;
        ConfigMissionLine line = singleton.m_configMissionData.GetLine(missionId);
        if (line == null)
        {
            return taskType;
        }

        if (line.Type > (int)MISSION_TYPE.VIP_START)
        {
            taskType = line.Type - (int)MISSION_TYPE.VIP_START;
        }

        return taskType;
    }

    public static bool isNewHandTask(int missionId)
    {
        ConfigMissionLine line = singleton.m_configMissionData.GetLine(missionId);
        if (line == null)
        {
            return false;
        }

        return line.Type == (int)MISSION_TYPE.NEWHAND_LEVEL || line.Type == (int)MISSION_TYPE.NEWHAND_OTHER;
    }

    static void Toc_player_modify_mission(toc_player_modify_mission data)
    {
        // Server changes always take the event path, so counters, the bubble and the update event
        // follow unless the deal type is del.
        singleton.ServerSyncMissiondata(data.mission, data.type, true);
    }

    public void ServerSyncMissiondata(p_mission_data_toc missionData, string dealType = PlayerMissionData.DEALTYPE_ADD, bool fire_event = false)
    {
        int missionId = missionData.id;

        // GetMission may create the cache entry first, so the server's status and progress always
        // land on a cached object; an id with no config line is dropped here.
        SyncMission missionSelf = GetMission(missionId);
        if (missionSelf == null)
        {
            return;
        }

        missionSelf.m_status = (SyncMission.MISSION_STATE)missionData.status;
        missionSelf.m_doneCount = missionData.progress;


        // missionline is non-null here, since every cache entry comes from GetMission, which needs
        // a config line.
        ConfigMissionLine missionline = m_configMissionData.GetLine(missionId);
        // The entry is removed after its status was copied, so missionSelf stays usable for the
        // rest of the call, but a later GetMission builds a fresh placeholder.
        if (dealType == PlayerMissionData.DEALTYPE_DEL)
        {
            if (m_syncMissionData.ContainsKey(missionId))
            {
                m_syncMissionData.Remove(missionId);
            }

            // The order of the tests matters. DAILY comes first and is split by the EVENT flag,
            // with 0 meaning plain daily. Then come new-hand types, then VIP types above 100.
            // Anything else is tried as a hero type, and types that give -1 are not stored.
            if (missionline.Type == (int)PlayerMissionData.MISSION_TYPE.DAILY)
            {
                if (missionline.EVENT == 0)
                {
                    m_dailyMissionList.Remove(missionId);
                }
                else
                {
                    m_dailyEventMissionList.Remove(missionId);
                }
            }
            else if (isNewHandTask(missionId) == true)
            {
                m_newHandMissionList.Remove(missionId);
            }
            else if (missionline.Type > (int)PlayerMissionData.MISSION_TYPE.VIP_START)
            {
                int vipTaskType = getVipTaskType(missionId);
                if (vipTaskType > 0)
                {
                    for (; vipTaskType <= ConfigManager.GetConfig<ConfigVip>().GetMaxId(); ++vipTaskType)
                    {
                        if (m_vipMissionDIC.ContainsKey(vipTaskType) == true && m_vipMissionDIC[vipTaskType].IndexOf(missionId) != -1)
                        {
                            m_vipMissionDIC[vipTaskType].Remove(missionId);
                        }
                    }
                }
            }
            else
            {
                int herroTaskType = getHeroTaskType(missionId);
                if (herroTaskType > 0)
                {
                    if (m_heroCardMissionDIC.ContainsKey(herroTaskType) == true && m_heroCardMissionDIC[herroTaskType].IndexOf(missionId) != -1)
                    {
                        m_heroCardMissionDIC[herroTaskType].Remove(missionId);
                    }
                }
            }


        }
        else
        {
            // The insert path sorts the same way, and it checks both daily lists first, so a daily
            // id is never listed twice.
            if (missionline.Type == (int)PlayerMissionData.MISSION_TYPE.DAILY)
            {
                if (m_dailyMissionList.IndexOf(missionId) == -1 &&
                    m_dailyEventMissionList.IndexOf(missionId) == -1)
                {
                    if (missionline.EVENT == 0)
                    {
                        m_dailyMissionList.Add(missionId);
                    }
                    else
                    {
                        m_dailyEventMissionList.Add(missionId);
                    }
                }
            }
            else if (isNewHandTask(missionId) == true)
            {
                if (m_newHandMissionList.IndexOf(missionId) == -1)
                {
                    m_newHandMissionList.Add(missionId);
                }
            }
            else if (missionline.Type > (int)PlayerMissionData.MISSION_TYPE.VIP_START)
            {
                int vipTaskType = getVipTaskType(missionId);
                if (vipTaskType > 0)
                {
                    for (; vipTaskType <= ConfigManager.GetConfig<ConfigVip>().GetMaxId(); ++vipTaskType)
                    {
                        if (m_vipMissionDIC.ContainsKey(vipTaskType) == false)
                        {
                            m_vipMissionDIC.Add(vipTaskType, new List<int>());
                        }

                        if (m_vipMissionDIC[vipTaskType].IndexOf(missionId) == -1)
                        {
                            m_vipMissionDIC[vipTaskType].Add(missionId);
                        }
                    }
                }
            }
            else
            {
                int herroTaskType = getHeroTaskType(missionId);
                if (herroTaskType > 0)
                {
                    if (m_heroCardMissionDIC.ContainsKey(herroTaskType) == false)
                    {
                        m_heroCardMissionDIC.Add(herroTaskType, new List<int>());
                    }

                    if (m_heroCardMissionDIC[herroTaskType].IndexOf(missionId) == -1)
                    {
                        m_heroCardMissionDIC[herroTaskType].Add(missionId);
                    }
                }
            }
        }



        // DONE adds one and GOTREWARD takes one away, so a mission going from DOING to DONE to
        // GOTREWARD leaves its counter where it started; other statuses leave the counts as they
        // are.
        if (fire_event == true && dealType != PlayerMissionData.DEALTYPE_DEL)
        {
            if (missionSelf.m_status == SyncMission.MISSION_STATE.DONE)
            {
                if (isNewHandTask(missionId) == true)
                {
                    reward_newHandNum++;
                }
                else
                {
                    reward_num++;
                }
            }
            else if (missionSelf.m_status == SyncMission.MISSION_STATE.GOTREWARD)
            {
                if (isNewHandTask(missionId) == true)
                {
                    reward_newHandNum--;
                }
                else
                {
                    reward_num--;
                }
            }

            if (singleton.reward_newHandNum > 0)
            {
                BubbleManager.SetBubble("NewHandTask", true, true);
            }
            else
            {
                BubbleManager.SetBubble("NewHandTask", false, true);
            }
            GameDispatcher.Dispatch("proxy_daily_mission_data_updated");
        }
    }


    void OnMainPlayerJoin(toc_login_select tlogin)
    {
        // Requests the full mission list, then copies the KnifeAutoAim value from its config line
        // into the global battle parameters.
        tos_player_mission_data tplayerMissaionData = new tos_player_mission_data();
        NetLayer.Send(tplayerMissaionData);

        GlobalBattleParams.singleton.SetBattleParam("KnifeAutoAim", ConfigManager.GetConfig<ConfigBattleParamSetting>().GetLine("KnifeAutoAim").value);
    }




    /// <summary>
    /// Sums the counts of reward items with ID 5052 across the given missions, whatever their
    /// status; each id must have a config line and a reward line, since both are dereferenced
    /// directly.
    /// </summary>
    public static int GetVoucherMission(List<int> missionlist)
    {
        int num = 0;
        for (int i=0;i< missionlist.Count;i++)
        {
            ConfigMissionLine missionLine = ConfigManager.GetConfig<ConfigMission>().GetLine(missionlist[i]);
            ConfigRewardLine rewardline = ConfigManager.GetConfig<ConfigReward>().GetLine(missionLine.RewardId);
            for (int j=0; j < rewardline.ItemList.Length; j++)
            {
                if (rewardline.ItemList[j].ID == 5052)
                {
                    num += rewardline.ItemList[j].cnt;
                }
            }
		}
        return num;
    }

    /// <summary>
    /// The same sum, counted only for missions in GOTREWARD; two missions rewarding 10 and 20 with
    /// only the first claimed give 10 here and 30 from GetVoucherMission.
    /// </summary>
    public static int GetVoucherMissionComplete(List<int> missionlist)
    {
        int num = 0;
        for (int i = 0; i < missionlist.Count; i++)
        {
            ConfigMissionLine missionLine = ConfigManager.GetConfig<ConfigMission>().GetLine(missionlist[i]);
            ConfigRewardLine rewardline = ConfigManager.GetConfig<ConfigReward>().GetLine(missionLine.RewardId);
            for (int j = 0; j < rewardline.ItemList.Length; j++)
            {
                if (rewardline.ItemList[j].ID == 5052)
                {
                    SyncMission missionSelf = PlayerMissionData.singleton.GetMission(missionLine.ID);
                    if (missionSelf.m_status == SyncMission.MISSION_STATE.GOTREWARD)
                    {
                        num += rewardline.ItemList[j].cnt;
                    }
                }
            }
        }
        return num;
    }

    public static int GetAllVoucherMission()
    {
        // Totals the daily, daily event and hero lists; new-hand and VIP missions are not
        // included.
        int num = GetVoucherMission(PlayerMissionData.singleton.GetDailyMissionList())
        + GetVoucherMission(PlayerMissionData.singleton.GetDailyEventMissonList())
        + GetVoucherMission(PlayerMissionData.singleton.GetHeroMissionList());
        return num;
    }
    public static int GetAllVoucherMissionComplete()
    {
        int num = GetVoucherMissionComplete(PlayerMissionData.singleton.GetDailyMissionList())
        + GetVoucherMissionComplete(PlayerMissionData.singleton.GetDailyEventMissonList())
        + GetVoucherMissionComplete(PlayerMissionData.singleton.GetHeroMissionList());
        return num;
    }
}
