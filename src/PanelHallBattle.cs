/*
 * Drives the hall's battle page. Init looks up the UI objects and reads two event-list lines into
 * daily time windows. InitEvent wires click handlers and message listeners and sends the first
 * data requests. OnShow refreshes locks, bubbles, the camp model and the in-battle markers each
 * time the page appears, and also builds the window edges that Update later compares the clock
 * against every frame, alongside the world boss and limited-gift countdowns. Limited-gift state is
 * kept in static fields, so the static message handlers can read and change it without a panel
 * instance, and every tracked effect is destroyed in OnHide.
 */
using System;
using UnityEngine;
public class PanelHallBattle : BasePanel
{
    /// <summary>
    /// Registers the prefab path, then the prefab, effects and atlas to preload before the panel is
    /// built.
    /// </summary>
    public PanelHallBattle()
    {
        SetPanelPrefabPath("UI/Hall/PanelHallBattle");
        AddPreLoadRes("UI/Hall/PanelHallBattle", EResType.UI);
        AddPreLoadRes("Effect/UI_youximoshi_duizhan_1", EResType.UIEffect);
        AddPreLoadRes("Effect/UI_youximoshi_duizhan_2", EResType.UIEffect);
        AddPreLoadRes("Effect/UI_zhuye_kapai_01", EResType.UIEffect);
        AddPreLoadRes("Atlas/Activity", EResType.Atlas);
    }
    GameObject m_btnQuickStart = null;

    Vector2 m_downpos;

    /// <summary>
    /// Turn flags set by TurnRight and TurnLeft, each only while the other is false, and reset by
    /// Init.
    /// </summary>
    bool m_moveLeft = false;
    bool m_moveRight = false;
    UnityEngine.UI.Toggle m_toggleCampWatcher;
    UnityEngine.UI.Toggle m_toggleCampPatriot;
    GameObject m_LoginAwardBubble;
    GameObject m_eventBubble;

    GameObject m_oldPlayerBubble;
    GameObject m_newPlayerBubble;
    GameObject m_lotteryBubble;
    GameObject m_enhanceBubble;
    GameObject m_missionBubble;
    GameObject m_btnEvent;
    GameObject m_btnOldPlayerReward;
    GameObject m_btnNewPlayerReward;

    UIEffect m_effectReward1;
    UIEffect m_effectReward2;

    UIEffect m_effect_player = null;

    UIEffect m_effect_corps = null;
    UIEffect m_effect_legion = null;

    UIEffect m_effect_newhand = null;
    GameObject m_bubbleNewHand;

    public GameObject imgSevenDay;
    GameObject m_bubbleSevenDay;
    GameObject m_imgWorldBoss;
    GameObject m_imgRecharge;
    /// <summary>
    /// Static so the new-hand boss button and its effect can be reached without an instance; Init
    /// overwrites both each time it runs.
    /// </summary>
    public static GameObject m_imgNewHandWorldBoss;
    UnityEngine.UI.Text m_worldBossText;
    bool m_worldBossEventOpen;
    UIEffect m_worldBossEffect;
    public static UIEffect m_newHandWorldBossEffect;


    /// <summary>
    /// Remaining seconds of the limited gift. UpdateLimitGiftTime lowers it once per real second,
    /// and ClearLimitGift resets it.
    /// </summary>
    public static int m_limitGiftLeftTime = 0;
    /// <summary>
    /// Starts as an empty array, so isShowLimitIcon and the buy handler can loop over it before any
    /// gift message has arrived.
    /// </summary>
    public static p_timelimit_item[] m_limitGiftArr = new p_timelimit_item[0];
    /// <summary>
    /// Static, so the seven-day icon state from the last sign-in reply carries over to the next
    /// Init.
    /// </summary>
    public static bool showSevenDay = true;

    GameObject m_goNewHand = null;

    OnlineClock m_onlineClock;
    OldPlayerOnline m_oldPlayerClock;
    NewPlayerOnline m_newPlayerClock;

    GameObject m_goLoginAward;
    GameObject m_oldPlayerAward;
    GameObject m_newPlayerAward;

    GameObject m_btnPVP = null;
    GameObject m_btnPVE = null;
    GameObject m_btnRank = null;
    GameObject m_btnCorps = null;
    GameObject m_btnLegion = null;

    GameObject m_lockRank = null;
    GameObject m_lockLegion = null;
    GameObject m_lockCorps = null;
    //军团战按钮小红点
    GameObject m_buddleTipGo = null;
 
    GameObject m_legionPoint = null;
    GameObject m_corpsPoint = null;

    GameObject m_newHandPoint = null;


    //Limit gift
    static GameObject m_limitGiftGo = null;

    //Test entrance
    GameObject m_fightVideoGo = null;
    static public GameObject m_liveVideoGo = null;
    GameObject m_facebookGo = null;
    GameObject m_googleGo = null;

    //Text
    UnityEngine.UI.Text m_limitGiftTimeText = null;

    //Image
    UnityEngine.UI.Image m_limitGiftIcon = null;

    //活动
    UnityEngine.UI.Image m_corpsIsBattle;
    UnityEngine.UI.Image m_legionIsBattle;

    /// <summary>
    /// Timestamp stored by the gift-time reply. InitEvent requests the gift time again when the
    /// remaining time derived from it is zero or less.
    /// </summary>
    public static int m_finishTime = 0;
    public static int m_limitGiftId;
    /// <summary>
    /// Set in OnShow from the hard-coded calendar condition. LegionWar sends its requests only
    /// while this is true.
    /// </summary>
    bool m_isTime;

    bool m_corpsIstime;

    bool m_legionIstime;

    /// <summary>
    /// HHMM integers read from config, so 1930 means 19:30. The fields ending in 2 hold the second
    /// daily window.
    /// </summary>
    int m_corpStartTime;
    int m_corpEndTime;
    int m_corpStartTime2;
    int m_corpEndTime2;
    int m_legionStartTime;
    int m_legionEndTime;
    int m_legionStartTime2;
    int m_legionEndTime2;
    /// <summary>
    /// Number of windows parsed, 1 or 2. OnShow consults the second-window check only when this is
    /// 2.
    /// </summary>
    int legintime;
    int corpstime;

    int[] m_legionWeek;
    int[] m_corpsWeek;

    System.DateTime m_nowTime;
    /// <summary>
    /// Window edges built by the check methods. Until one has run they hold default(DateTime), so
    /// the Update state tests compare against an empty window at the minimum date and report not in
    /// window.
    /// </summary>
    System.DateTime m_legionStart;
    System.DateTime m_legionEnd;
    System.DateTime m_corpStart;
    System.DateTime m_corpEnd;


    System.DateTime m_legionStart2;
    System.DateTime m_legionEnd2;
    System.DateTime m_corpStart2;
    System.DateTime m_corpEnd2;

    LotteryNewClock m_lotteryNewClock;
    GameObject m_rewardtime = null;

    public override void Init()
    {
		
        m_moveRight = false;
        m_moveLeft = false;

        // Every Find below assumes the prefab has that path. A missing child makes the following
        // GetComponent or gameObject access throw.
        m_toggleCampWatcher = m_tran.Find("campBtn/btnCampWatcher").GetComponent<UnityEngine.UI.Toggle>();
        m_toggleCampPatriot = m_tran.Find("campBtn/btnCampPatriot").GetComponent<UnityEngine.UI.Toggle>();

        m_btnEvent = m_tran.Find("icon/imgEvent").gameObject;
        m_btnOldPlayerReward = m_tran.Find("icon2/imgOldPlayerAward").gameObject;
        m_btnNewPlayerReward = m_tran.Find("icon2/imgNewPlayerAward").gameObject;
        m_LoginAwardBubble = m_tran.Find("icon/imgLoginAward/bubble_tip").gameObject;
        m_eventBubble = m_tran.Find("icon/imgEvent/bubble_tip").gameObject;

        m_oldPlayerBubble = m_tran.Find("icon2/imgOldPlayerAward/bubble_tip").gameObject;
        m_newPlayerBubble = m_tran.Find("icon2/imgNewPlayerAward/bubble_tip").gameObject;
        m_lotteryBubble = m_tran.Find("icon/imgLottery/bubble_tip").gameObject;
        m_enhanceBubble = m_tran.Find("icon/imgEnhance/bubble_tip").gameObject;
        m_bubbleNewHand = m_tran.Find("icon2/imgNewHand/bubble_tip").gameObject;
        imgSevenDay = m_tran.Find("icon2/imgSevenDay").gameObject;
        m_bubbleSevenDay = imgSevenDay.transform.Find("bubble_tip").gameObject;
        m_imgWorldBoss = m_tran.Find("imgBtn/imgWorldBoss").gameObject;
        m_imgNewHandWorldBoss = m_tran.Find("imgNewHandWorldBoss").gameObject;
        m_worldBossText = m_tran.Find("imgBtn/imgWorldBoss/time/clock").GetComponent<UnityEngine.UI.Text>();
        // Both boss buttons start hidden. UpdateWorldBoss and OnShow decide later whether to show
        // them.
        ExtendFuncHelper.TrySetActive(m_imgWorldBoss, false);
        ExtendFuncHelper.TrySetActive(m_imgNewHandWorldBoss, false);
        m_imgRecharge = m_tran.Find("imgBtn/imgRecharge").gameObject;
        // The boss effects are created once here and are only played or hidden afterwards.
        m_worldBossEffect = UIEffect.ShowEffect(m_imgWorldBoss.transform, "UI_boss", new Vector3(-3.28f, 3.55f, 0f));
        m_newHandWorldBossEffect = UIEffect.ShowEffect(m_imgNewHandWorldBoss.transform, "UI_boss", new Vector3(-3.28f, 3.55f, 0f));

        //show 7-day welfare
        ExtendFuncHelper.TrySetActive(imgSevenDay, showSevenDay);
        m_newHandPoint = m_tran.Find("icon2/imgNewHand/effect").gameObject;
        m_goNewHand = m_tran.Find("icon2/imgNewHand").gameObject;
        // The new-hand entry is visible only while a new-hand mission remains. A listener added in
        // InitEvent keeps this in sync.
        ExtendFuncHelper.TrySetActive(m_goNewHand, PlayerMissionData.singleton.isHasNewHandMission());

        m_goLoginAward = m_tran.Find("icon/imgLoginAward").gameObject;
        m_oldPlayerAward = m_tran.Find("icon2/imgOldPlayerAward").gameObject;
        // The old-player and new-player award icons start hidden. OnShow sets their real
        // visibility.
        ExtendFuncHelper.TrySetActive(m_oldPlayerAward, false);
        m_newPlayerAward = m_tran.Find("icon2/imgNewPlayerAward").gameObject;
        ExtendFuncHelper.TrySetActive(m_newPlayerAward, false);

        // Each clock is bound to its icon here. Update ticks the clocks only while the panel is
        // open.
        m_onlineClock = new OnlineClock();
        m_onlineClock.SetClockObj(m_goLoginAward, OnlineClock.ClockType.CLK_TEXT);

        m_oldPlayerClock = new OldPlayerOnline();
        m_oldPlayerClock.setClockGo(m_oldPlayerAward);

        m_newPlayerClock = new NewPlayerOnline();
        m_newPlayerClock.setClockGo(m_newPlayerAward);

        m_btnQuickStart = m_tran.Find("btnQuickStart").gameObject;
        m_btnQuickStart.AddComponent<SortingOrderRenderer>().ForceRebuildAll = true;

        m_fightVideoGo = m_tran.Find("btnFightVideo").gameObject;
        ExtendFuncHelper.TrySetActive(m_fightVideoGo, true);

        m_liveVideoGo = m_tran.Find("btnLiveVideo").gameObject;
        m_facebookGo = m_tran.Find("btnFacebook").gameObject;
        m_googleGo = m_tran.Find("btnGoogle").gameObject;

        //Limit gift initialize
        m_limitGiftGo = m_tran.Find("imgLimitGift").gameObject;
        // Adds the sorting component only if it is absent, then asks every SortingOrderRenderer to
        // rebuild.
        m_limitGiftGo.AddMissingComponent<SortingOrderRenderer>();
        SortingOrderRenderer.RebuildAll();
        m_limitGiftTimeText = m_limitGiftGo.transform.Find("time/clock").GetComponent<UnityEngine.UI.Text>();
        m_limitGiftIcon = m_limitGiftGo.transform.Find("icon").GetComponent<UnityEngine.UI.Image>();

        m_btnPVP = m_tran.Find("btnPVP").gameObject;
        m_btnPVE = m_tran.Find("btnPVE").gameObject;
        m_btnRank = m_tran.Find("btnRank").gameObject;
        m_btnCorps = m_tran.Find("btnCorps").gameObject;
        m_btnLegion = m_tran.Find("btnLegion").gameObject;

        m_corpsPoint = m_tran.Find("btnCorps/effect").gameObject;
        m_legionPoint = m_tran.Find("btnLegion/effect").gameObject;


        m_lockRank = m_tran.Find("btnRank/lockRank").gameObject;
        m_lockLegion = m_tran.Find("btnLegion/lockRank").gameObject;
        m_lockCorps = m_tran.Find("btnCorps/lockRank").gameObject;


        m_buddleTipGo = m_tran.Find("btnLegion/bubble_tip").gameObject;

        UIEffect.ShowEffect(m_btnQuickStart.transform, "UI_kuaisukaishi", false);

        m_corpsIsBattle = m_tran.Find("btnCorps/IsBattle").GetComponent<UnityEngine.UI.Image>();

        m_legionIsBattle = m_tran.Find("btnLegion/IsBattle").GetComponent<UnityEngine.UI.Image>();

        m_isTime = false;
        m_corpsIstime = false;
        m_legionIstime = false;
        ConfigEventList configActivity = ConfigManager.GetConfig<ConfigEventList>();
        var activityline = configActivity.GetLine(1200);
        m_legionWeek = activityline.WeekLimit;
        string[] TimeArray = activityline.TimeLimit.Split(';');

        if (TimeArray.Length >= 1)
        {
            m_legionStartTime = int.Parse(TimeArray[0].Split('#')[0]);
            m_legionEndTime = int.Parse(TimeArray[0].Split('#')[1]);
            legintime = 1;
        }
        if (TimeArray.Length >= 2)
        {
            m_legionStartTime2 = int.Parse(TimeArray[1].Split('#')[0]);
            m_legionEndTime2 = int.Parse(TimeArray[1].Split('#')[1]);
            legintime = 2;
        }
        
        var activitylineCorps = configActivity.GetLine(1112);
        m_corpsWeek = new int[7]{1,2,3,4,5,6,7};
        string[] TimeArrayCorps = activitylineCorps.TimeLimit.Split(';');

        if (TimeArrayCorps.Length >= 1)
        {
            m_corpStartTime = int.Parse(TimeArrayCorps[0].Split('#')[0]);
            m_corpEndTime = int.Parse(TimeArrayCorps[0].Split('#')[1]);
            corpstime = 1;
        }
        if (TimeArrayCorps.Length >= 2)
        {
            m_corpStartTime2 = int.Parse(TimeArrayCorps[1].Split('#')[0]);
            m_corpEndTime2 = int.Parse(TimeArrayCorps[1].Split('#')[1]);
            corpstime = 2;
        }


        m_rewardtime = m_tran.Find("icon/imgLoginAward/time").gameObject;

        m_lotteryNewClock = new LotteryNewClock();
        m_lotteryNewClock.setClockGO(m_tran.Find("icon/imgLottery").gameObject);

        // Cleared again in OnHide.
        CorpsDataManager.IsOpenByHallBattlePanel = true;

        // Requests corps match score info when the panel is built.
        NetLayer.Send(new tos_corpsmatch_score_info());

        WelfareDataManger mananagerMgrRef = WelfareDataManger.singleton;

        SdkManager.IsSupportChuShouTV();


        // The lottery discount marker, toggled in OnShow and every frame in Update.
        m_discountTime = m_tran.Find("icon/imgLottery/discount").gameObject;
    }

    /// <summary>
    /// Rebuilds today's first corps window and reports whether now lies inside it, with both ends
    /// inclusive. DayOfWeek gives Sunday as 0, so it becomes 7 to match the 1–7 list. The HHMM
    /// value is split by /100 and %100, so 1930 gives hour 19 and minute 30. On a match the corps
    /// effect is created if it is absent; otherwise any corps effect is destroyed. The edges are
    /// rewritten only on a day found in the list, and m_effect_corps is shared with
    /// checkIsCorpsTime2 and UpdateCorpsState.
    /// </summary>
    public bool checkIsCorpsTime()
    {
        m_nowTime = TimeUtil.GetNowTime();
        int week = (int)m_nowTime.DayOfWeek;
        if (week == 0)
        {
            week = 7;
        }
        for (int i = 0; i < m_corpsWeek.Length; i++)
        {
            if (week == m_corpsWeek[i])
            {               
                m_corpStart = TimeUtil.GetTodayTime(m_corpStartTime / 100, m_corpStartTime % 100, 0);
                m_corpEnd = TimeUtil.GetTodayTime(m_corpEndTime / 100, m_corpEndTime % 100, 0);

                if (m_nowTime <= m_corpEnd && m_nowTime >= m_corpStart)
                {
                    if (m_effect_corps == null)
                    {
                        m_effect_corps = UIEffect.ShowEffectBefore(m_corpsPoint.transform, "UI_zhuye_kapai_01", new Vector3(-85f, 25f, 0f));
                    }
                    return true;
                }
            }
        }
        if (m_effect_corps != null)
        {
            m_effect_corps.Destroy();
            m_effect_corps = null;
        }

        return false;
    }
    /// <summary>
    /// Same test as checkIsCorpsTime for the second corps window, writing m_corpStart2 and
    /// m_corpEnd2. A false result also destroys the shared corps effect, even if the first window
    /// created it.
    /// </summary>
    public bool checkIsCorpsTime2()
    {
        
        m_nowTime = TimeUtil.GetNowTime();
        int week = (int)m_nowTime.DayOfWeek;
        if (week == 0)
        {
            week = 7;
        }
        for (int i = 0; i < m_corpsWeek.Length; i++)
        {
            if (week == m_corpsWeek[i])
            {
                
                m_corpStart2 = TimeUtil.GetTodayTime(m_corpStartTime2 / 100, m_corpStartTime2 % 100, 0);
                m_corpEnd2 = TimeUtil.GetTodayTime(m_corpEndTime2 / 100, m_corpEndTime2 % 100, 0);

                if (m_nowTime <= m_corpEnd2 && m_nowTime >= m_corpStart2)
                {
                    if (m_effect_corps == null)
                    {
                        m_effect_corps = UIEffect.ShowEffectBefore(m_corpsPoint.transform, "UI_zhuye_kapai_01", new Vector3(-85f, 25f, 0f));
                    }
                    return true;
                }
            }
        }
        if (m_effect_corps != null)
        {
            m_effect_corps.Destroy();
            m_effect_corps = null;
        }

        return false;
    }
    /// <summary>
    /// Legion counterpart of checkIsCorpsTime, using the week days from config instead of a fixed
    /// list. On a day missing from m_legionWeek the edges keep their previous values and the result
    /// is false.
    /// </summary>
    public bool checkIsLegionTime()
    {
        m_nowTime = TimeUtil.GetNowTime();
        int week = (int)m_nowTime.DayOfWeek;
        if (week == 0)
        {
            week = 7;
        }
        for (int i = 0; i < m_legionWeek.Length; i++)
        {
            if (week == m_legionWeek[i])
            {
                
                m_legionStart = TimeUtil.GetTodayTime(m_legionStartTime / 100, m_legionStartTime % 100, 0);
                m_legionEnd = TimeUtil.GetTodayTime(m_legionEndTime / 100, m_legionEndTime % 100, 0);


                if (m_nowTime <= m_legionEnd && m_nowTime >= m_legionStart)
                {
                    if (m_effect_legion == null)
                    {
                        m_effect_legion = UIEffect.ShowEffectBefore(m_legionPoint.transform, "UI_zhuye_kapai_01", new Vector3(-85f, 25f, 0f));
                    }
                    return true;
                }
            }
        }
        if (m_effect_legion != null)
        {
            m_effect_legion.Destroy();
            m_effect_legion = null;
        }

        return false;
    }
    /// <summary>
    /// Second-window version of checkIsLegionTime, filling m_legionStart2 and m_legionEnd2. It
    /// shares m_effect_legion with the first check, so a false result removes that effect.
    /// </summary>
    public bool checkIsLegionTime2()
    {
        m_nowTime = TimeUtil.GetNowTime();
        int week = (int)m_nowTime.DayOfWeek;
        if (week == 0)
        {
            week = 7;
        }
        for (int i = 0; i < m_legionWeek.Length; i++)
        {
            if (week == m_legionWeek[i])
            {
                
                m_legionStart2 = TimeUtil.GetTodayTime(m_legionStartTime2 / 100, m_legionStartTime2 % 100, 0);
                m_legionEnd2 = TimeUtil.GetTodayTime(m_legionEndTime2 / 100, m_legionEndTime2 % 100, 0);


                if (m_nowTime <= m_legionEnd2 && m_nowTime >= m_legionStart2)
                {
                    if (m_effect_legion == null)
                    {
                        m_effect_legion = UIEffect.ShowEffectBefore(m_legionPoint.transform, "UI_zhuye_kapai_01", new Vector3(-85f, 25f, 0f));
                    }
                    return true;
                }
            }
        }
        if (m_effect_legion != null)
        {
            m_effect_legion.Destroy();
            m_effect_legion = null;
        }

        return false;
    }
    public override void InitEvent()
    {
        // All five mode buttons share pointUp, which dispatches on the clicked object's name.
        UGUIClickHandler.Get(m_tran.Find("btnPVP")).onPointerClick += pointUp;
        UGUIClickHandler.Get(m_tran.Find("btnPVE")).onPointerClick += pointUp;
        UGUIClickHandler.Get(m_tran.Find("btnRank")).onPointerClick += pointUp;
        UGUIClickHandler.Get(m_tran.Find("btnCorps")).onPointerClick += pointUp;
        UGUIClickHandler.Get(m_tran.Find("btnLegion")).onPointerClick += pointUp;

        // The string arguments given to UGUIClickHandler.Get here and for the lottery icon are
        // passed through as they stand.
        UGUIClickHandler.Get(m_tran.Find("icon/imgLoginAward"), "activityBtnClick").onPointerClick += OnClickActList;
        UGUIClickHandler.Get(m_tran.Find("icon/imgRankList")).onPointerClick += OnClickRankList;
        UGUIClickHandler.Get(m_tran.Find("imgBtn/imgRecharge")).onPointerClick += OnClickRechargeBtn;
        UGUIClickHandler.Get(m_tran.Find("icon/imgFirstRecharge")).onPointerClick += OnClkFirstRechargeGift;
        UGUIClickHandler.Get(m_tran.Find("icon/imgEvent")).onPointerClick += OnClickEvent;
        UGUIClickHandler.Get(m_tran.Find("icon2/imgOldPlayerAward")).onPointerClick += OnClickOldPlayerReward;
        UGUIClickHandler.Get(m_tran.Find("icon/imgTalent")).onPointerClick += OnClickTalent;
        UGUIClickHandler.Get(m_tran.Find("icon2/imgNewPlayerAward")).onPointerClick += OnClickNewPlayerReward;
        UGUIClickHandler.Get(m_tran.Find("icon/imgLottery"), "openLottery").onPointerClick += OnClickLottery;
        UGUIClickHandler.Get(m_tran.Find("icon/imgEnhance")).onPointerClick += OnClickEnhance;
        UGUIClickHandler.Get(m_toggleCampWatcher.gameObject).onPointerClick += OnCampBtnClick;
        UGUIClickHandler.Get(m_toggleCampPatriot.gameObject).onPointerClick += OnCampBtnClick;
        UGUIClickHandler.Get(imgSevenDay).onPointerClick += OnSevenDayClick;
        UGUIClickHandler.Get(m_goNewHand).onPointerClick += OnClickNewHand;
        UGUIClickHandler.Get(m_tran.Find("imgBtn/imgWorldBoss")).onPointerClick += OnClickWorldBoss;
        UGUIClickHandler.Get(m_tran.Find("imgNewHandWorldBoss")).onPointerClick += OnClickNewHandWorldBoss;

        // A bubble change event recomputes every bubble through UpdateBubble.
        AddEventListener("ui_bubble_change", UpdateBubble);
        AddEventListener("ui_first_pay", OnFirstPay);
        AddEventListener("proxy_player_default_role_updated", ModelDisplay.UpdateModel);

        this.AddEventListener<int, int>("mainplayer_level_up", OnRoleLevelUp);

        //Limit gift event
        UGUIClickHandler.Get(m_limitGiftGo).onPointerClick += OpenLimitGiftPanel;
        ExtendFuncHelper.TrySetActive(m_limitGiftGo, false);

        //test entrance event
        UGUIClickHandler.Get(m_fightVideoGo).onPointerClick += OpenFightVideoPanel;
        UGUIClickHandler.Get(m_liveVideoGo).onPointerClick += OpenLiveVideoTV;
        UGUIClickHandler.Get(m_facebookGo).onPointerClick += OpenFacebook;
        UGUIClickHandler.Get(m_googleGo).onPointerClick += OpenGoogle;
        // The social button appears on English iOS only when the server enables activities, and on
        // English Android always; everywhere else it is hidden.
        if ((SdkManager.isIosEn && GlobalConfig.serverValue.activity_open_ios) || SdkManager.isAndroidEn)
        {
            ExtendFuncHelper.TrySetActive(m_facebookGo, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_facebookGo, false);
        }

        // The second sign-in button is only ever turned on here, for the Android HK SDK.
        if (SdkManager.isAndroidHk)
            ExtendFuncHelper.TrySetActive(m_googleGo, true);

        // Remaining seconds until the stored gift finish time. At zero or less the gift time is
        // requested again.
        TimeSpan timeSpan = TimeUtil.GetRemainTime((uint)m_finishTime);
        int time = (int)timeSpan.TotalSeconds;

        Logger.Log("______________" + time);
        if (time <= 0)
        {
            NetLayer.Send(new tos_player_timelimit_gift_time());
        }

        // Initial data requests. The sign-in reply is handled by Toc_player_signin_data, which
        // sets the seven-day icon.
        NetLayer.Send(new tos_player_signin_data());
        NetLayer.Send(new tos_player_first_recharge_data());
        NetLayer.Send(new tos_player_recharge_welfare_list());
        NetLayer.Send(new tos_player_event_list());
        NetLayer.Send(new tos_player_new_offline_chat_msgs());

        AddEventListener("proxy_daily_mission_data_updated", () => { ExtendFuncHelper.TrySetActive(m_goNewHand, PlayerMissionData.singleton.isHasNewHandMission()); });

        UGUIClickHandler.Get(m_btnQuickStart).onPointerClick += OnBtnQuickStartClick;
        // The legion button gets LegionWar as well as the pointUp handler wired above.
        UGUIClickHandler.Get(m_btnLegion).onPointerClick += LegionWar;

        // Added on the global dispatcher rather than through AddEventListener, so OnDestroy
        // removes it explicitly.
        GameDispatcher.AddEventListener("legion_bubble_tip", updateLegionButtle);

    }

    /// <summary>
    /// Shows the legion bubble when LegionDataManager reports a reward. The null check covers an
    /// event that arrives before Init has found the object.
    /// </summary>
    void updateLegionButtle()
    {
        if (m_buddleTipGo != null)
        {
            ExtendFuncHelper.TrySetActive(m_buddleTipGo, LegionDataManager.have_reward);
        }
    }


    /// <summary>
    /// While the hard-coded calendar condition holds, shows a notice and returns. Otherwise, when
    /// m_isTime is set, it requests legion war data and the player's own info; Toc_legionwar_data
    /// then opens the map.
    /// </summary>
    private void LegionWar(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        System.DateTime nowTime = TimeUtil.GetNowTime();
        if (nowTime.Year == 2016 && nowTime.Month <= 4 && nowTime.Day < 6)
        {
            TipsManager.Instance.showTips("Мировой турнир начнется 8 Апреля");
            return;
        }
        if (m_isTime)
        {
            NetLayer.Send(new tos_legionwar_data());
            NetLayer.Send(new tos_legionwar_my_info());
        }
    }

    private void OnBtnQuickStartClick(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        NetLayer.Send(new tos_player_quick_join_action());

        UIManager.PopPanel<PanelQuickStart>(null, true, null);
    }

    /// <summary>
    /// The boss room is created only when UpdateWorldBoss has marked the event open and the level
    /// is above 8. Otherwise the tip shows the next open time as HH:mm from
    /// PanelWorldBoss.GetWorldBossTime.
    /// </summary>
    private void OnClickWorldBoss(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (m_worldBossEventOpen && PlayerSystem.roleData.level > 8)
        {
            NetLayer.Send(new tos_joinroom_create()
            {
                channel = RoomModel.FindChannelByType(ChannelTypeEnum.worldboss),
                stage = 0
            });
        }
        else
        {
            System.DateTime timeStart, timeOpen, timeEnd;
            PanelWorldBoss.GetWorldBossTime(TimeUtil.GetNowTime(), out timeStart, out timeOpen, out timeEnd);
            TipsManager.Instance.showTips(string.Format("Глава будет в {0}наступает", timeOpen.ToString("HH:mm")));
        }
    }

    /// <summary>
    /// Requests the new-hand boss room with no state or level check here. Only the button's
    /// visibility, set in OnShow and UpdateWorldBoss, limits access.
    /// </summary>
    private void OnClickNewHandWorldBoss(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        NetLayer.Send(new tos_joinroom_create()
        {
            channel = RoomModel.FindChannelByType(ChannelTypeEnum.boss4newer),
            stage = 0
        });
    }
    private void OnRoleLevelUp(int oldLevel, int level)
    {
    }

    /// <summary>
    /// Clears the reward panel's first-open flag and refreshes sign-in data before popping the
    /// panel.
    /// </summary>
    private void OnSevenDayClick(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        PanelSevenDayReward.firstOpen = false;
        NetLayer.Send(new tos_player_signin_data());

        UIManager.PopPanel<PanelSevenDayReward>(null, true, null);
    }
    void OnClickLottery(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        UIManager.ShowPanel<PanelLotteryNew>();
    }
    void OnClickEnhance(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        UIManager.ShowPanel<PanelStrengthen>();
    }
    private void OnClickEvent(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        UIManager.PopPanel<PanelEvent>(null, true, this);
    }

    /// <summary>
    /// Opens PanelEvent with 2 as its parameter. The new-player button passes 1, and the event
    /// button passes no parameter.
    /// </summary>
    private void OnClickOldPlayerReward(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        UIManager.PopPanel<PanelEvent>(new object[] { 2 }, true, this);
    }

    /// <summary>
    /// The talent panel opens once the level reaches talent_open_lvl from ConfigMisc, comparing
    /// with &gt;=. Below that, a tip naming the required level is shown.
    /// </summary>
    private void OnClickTalent(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        int openLvl1 = ConfigMisc.GetInt("talent_open_lvl");
        if (PlayerSystem.roleData.level >= openLvl1)
        {
            UIManager.ShowPanel<PanelTalent>();
        }
        else
        {
            TipsManager.Instance.showTips(string.Format("Система о даре открыьа при{0}ур", openLvl1));
        }
    }

    private void OnClickNewPlayerReward(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        UIManager.PopPanel<PanelEvent>(new object[] { 1 }, true, this);
    }

    private void OnClickNewHand(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        UIManager.PopPanel<PanelTaskNewHand>(null, true, this);
    }

    private void OnClkFirstRechargeGift(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
    }

    /// <summary>
    /// Opens the recharge screen on its recharge view.
    /// </summary>
    void OnClickRechargeBtn(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        SceneManager.singleton.OpenRecharge(PanelRechargeMember.VIEW_RECHARGE);
    }

    /// <summary>
    /// Recomputes every bubble from BubbleManager and the gift managers. Called from OnShow and on
    /// the ui_bubble_change event.
    /// </summary>
    void UpdateBubble()
    {
        var isHaveBubbleLA = BubbleManager.HasBubble("WelfareLevelReward");
        var isHaveBubbleLA2 = BubbleManager.HasBubble("WelfareOnlineReward");
        var isHaveBubbleLA3 = BubbleManager.HasBubble("WelfareSignReward") || BubbleManager.HasBubble("WelfareLeijiReward");
        var isHaveBubbleLA4 = BubbleManager.HasBubble("HeroCardReward");
        var isStudentYes = BubbleManager.HasBubble("StudentApply");
        bool isHaveBubbleLA5 = ConfigManager.GetConfig<ConfigFoundationReward>().GetAllBubble();


        // The login-award bubble shows if any one of the five welfare sources reports something.
        if (m_LoginAwardBubble)
            ExtendFuncHelper.TrySetActive(m_LoginAwardBubble, isHaveBubbleLA || isHaveBubbleLA2 || isHaveBubbleLA3 || isHaveBubbleLA4 || isHaveBubbleLA5);
        //累计充值和首冲奖励
        if (m_eventBubble)
            ExtendFuncHelper.TrySetActive(m_eventBubble, RechargeGiftManager.HasAccummultiveRechargeGift() || RechargeGiftManager.HasTodayFirstRechargeGift() || EventManager.HasWelfare() || BubbleManager.isActivityFrameHasBubble());

        // The lottery bubble is always switched off here.
        if (m_lotteryBubble)
            ExtendFuncHelper.TrySetActive(m_lotteryBubble, false);

        ExtendFuncHelper.TrySetActive(m_enhanceBubble, BubbleManager.HasBubble("StrengthenTrain") || BubbleManager.HasBubble("StrengthenUpgrade") || BubbleManager.HasBubble("StrengthenAwaken"));

        ExtendFuncHelper.TrySetActive(m_bubbleNewHand, BubbleManager.HasBubble("NewHandTask"));

        ExtendFuncHelper.TrySetActive(m_bubbleSevenDay, BubbleManager.HasBubble("SevenDayReward"));

        ExtendFuncHelper.TrySetActive(m_newPlayerBubble, BubbleManager.isNewerActivityFrameHasBubble());
        ExtendFuncHelper.TrySetActive(m_oldPlayerBubble, BubbleManager.isOldActivityFrameHasBubble());
    }

    /// <summary>
    /// Swaps the display camp between UNION and REBEL and redraws the icon and the model. Any other
    /// camp value is left unchanged by the click; OnShow resets such values to UNION.
    /// </summary>
    void OnCampBtnClick(GameObject target, UnityEngine.EventSystems.PointerEventData eventdata)
    {
        //切模型阵营(展示)
        if (ModelDisplay.ModelDefaultCamp == WorldManager.CAMP_DEFINE.UNION)
        {
            ModelDisplay.ModelDefaultCamp = WorldManager.CAMP_DEFINE.REBEL;
        }
        else if (ModelDisplay.ModelDefaultCamp == WorldManager.CAMP_DEFINE.REBEL)
        {
            ModelDisplay.ModelDefaultCamp = WorldManager.CAMP_DEFINE.UNION;
        }

        UpdateCampIcon();
        ModelDisplay.UpdateModel();
    }

    /// <summary>
    /// Shows exactly one of the two toggles, Watcher for UNION and Patriot for REBEL. For any other
    /// camp both toggles stay as they were.
    /// </summary>
    void UpdateCampIcon()
    {
        if (ModelDisplay.ModelDefaultCamp == WorldManager.CAMP_DEFINE.REBEL)
        {
            ExtendFuncHelper.TrySetActive(m_toggleCampWatcher.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_toggleCampPatriot.gameObject, true);
        }
        else if (ModelDisplay.ModelDefaultCamp == WorldManager.CAMP_DEFINE.UNION)
        {
            ExtendFuncHelper.TrySetActive(m_toggleCampWatcher.gameObject, true);
            ExtendFuncHelper.TrySetActive(m_toggleCampPatriot.gameObject, false);
        }
    }

    /// <summary>
    /// A card on the left asks for a right turn and a card on the right for a left turn. Any other
    /// location does nothing.
    /// </summary>
    void ToMiddle(CardButton cbtn)
    {
        if (cbtn.GetLocation() == location.left)
        {
            TurnRight();
        }
        else if (cbtn.GetLocation() == location.right)
        {
            TurnLeft();
        }
    }

    /// <summary>
    /// Starts a right turn only if a left turn is not already flagged. Together with TurnLeft this
    /// keeps the two flags from being true at once.
    /// </summary>
    void TurnRight()
    {
        if (m_moveLeft == false)
        {
            m_moveRight = true;
        }
    }

    void TurnLeft()
    {
        if (m_moveRight == false)
        {
            m_moveLeft = true;
        }
    }

    /// <summary>
    /// Keeps a single click effect. If it already sits under the same transform nothing happens;
    /// otherwise the old effect is destroyed and a new one is created under the given transform.
    /// </summary>
    void playFunClickEffect(Transform tran)
    {

        if (m_effect_player != null)
        {
            if (m_effect_player.m_goEffect != null && m_effect_player.m_goEffect.transform.parent == tran)
                return;
            m_effect_player.Destroy();
            m_effect_player = null;
        }

        m_effect_player = UIEffect.ShowEffect(tran, "UI_dianji", 1f, new Vector2(0f, -150f), true);
    }


    /// <summary>
    /// Dispatches on target.name. PVP restores a minimized room if there is one, or else goes to
    /// the battle panel. PVE, rank and corps go through RoomMinimizeCheck before opening their
    /// panels, and rank and corps first show a level tip and return when their match is not open.
    /// </summary>
    void pointUp(UnityEngine.GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (target.name == "btnPVP")
        {
            AudioManager.PlayUISound("btnClick", true);
            if (UISystem.isMinimizeRoom)
            {
                UISystem.isMinimizeRoom = false;
                PanelRoomBase.ShowMinimizeRoom();
            }
            else
            {
                UIManager.GotoPanel("battle");
            }
        }
        if (target.name == "btnPVE")
        {
            AudioManager.PlayUISound("btnClick", true);
            PanelRoomBase.RoomMinimizeCheck(() =>
          {
              UIManager.ShowPanel<PanelPVE>();
          });
        }
        if (target.name == "btnRank")
        {
            // The tip for rank carries a fixed level of 20.
            if (!PlayerSystem.IsRankMatchOpen(-1))
            {
                TipsManager.Instance.showTips(string.Format("{0}ур открыт рейтинговый бой", 20));
                return;
            }
            AudioManager.PlayUISound("btnClick", true);
            PanelRoomBase.RoomMinimizeCheck(() =>
            {
                UIManager.GotoPanel("rank");
            });
        }
        if (target.name == "btnCorps")
        {
            AudioManager.PlayUISound("btnClick", true);
            if (!PlayerSystem.IsCorpsMatchOpen(-1))
            {
                // The corps tip reads its level from the join_corps_limit_level config line.
                int level = ConfigManager.GetConfig<ConfigMisc>().GetLine("join_corps_limit_level").ValueInt;
                TipsManager.Instance.showTips(level.ToString() + "ур открытия Турнира Отрядов");
                return;
            }
            PanelRoomBase.RoomMinimizeCheck(() =>
            {
                UIManager.ShowPanel<PanelCorpsEnter>();
            });
        }
        if (target.name == "Legion")
        {
            AudioManager.PlayUISound("btnClick", true);
        }
    }
    void pointDown(UnityEngine.GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        m_downpos = eventData.position;
    }

    /// <summary>
    /// Runs each time the page is shown and refreshes locks, effects, the hall tab, the camp model,
    /// bubbles, legion and corps markers and the boss buttons.
    /// </summary>
    public override void OnShow()
    {

        ExtendFuncHelper.TrySetActive(m_imgRecharge, false);

        ModelDisplay.Visible = true;
        // Camera positions handed to ModelDisplay for the hall model view.
        ModelDisplay.SetCameraPosArr(new Vector3[]{
            new Vector3(999.2f,1.6f,3.83f),
            new Vector3(998.68f,1.47f,6),
        });


        // Rank and corps buttons turn gray and show a lock while their match is not open for the
        // player.
        Util.SetGoGrayShader(m_btnRank, !PlayerSystem.IsRankMatchOpen(-1));
        Util.SetGoGrayShader(m_btnCorps, !PlayerSystem.IsCorpsMatchOpen(-1));
        ExtendFuncHelper.TrySetActive(m_lockCorps, !PlayerSystem.IsCorpsMatchOpen(-1));
        ExtendFuncHelper.TrySetActive(m_lockRank, !PlayerSystem.IsRankMatchOpen(-1));

        // The new-hand guide effect exists only while a new-hand mission remains. It is created
        // once and reused across shows until OnHide destroys it.
        if (PlayerMissionData.singleton.isHasNewHandMission())
        {
            if (m_effect_newhand == null)
            {
                m_effect_newhand = UIEffect.ShowEffect(m_newHandPoint.transform, "UI_zhiyin_dianji", new Vector3(2f, 7f, 0));
                m_effect_newhand.Play(false);
            }
        }
        else
        {
            if (m_effect_newhand != null)
            {
                m_effect_newhand.Destroy();
                m_effect_newhand = null;
            }
        }

        // Marks the battle tab as chosen on the hall panel and shows the player name; OnHide hides
        // the name again.
        PanelHall panelHall = UIManager.GetPanel<PanelHall>();
        if (panelHall != null)
        {
            panelHall.CheckChosen(panelHall.m_btgBattle);
            panelHall.SetNameVisible(true);
        }

        if (UIManager.HasPanel<PanelBackground>())
        {
            UIManager.GetPanel<PanelBackground>().setupBG("hallBg2");
        }
        // Any camp other than REBEL or UNION is reset to UNION, so UpdateCampIcon always finds a
        // case and shows one toggle.
        if (ModelDisplay.ModelDefaultCamp != WorldManager.CAMP_DEFINE.REBEL && ModelDisplay.ModelDefaultCamp != WorldManager.CAMP_DEFINE.UNION)
        {
            ModelDisplay.ModelDefaultCamp = WorldManager.CAMP_DEFINE.UNION;
        }
        UpdateCampIcon();
        ModelDisplay.UpdateModel();

        // Sets the event bubble from recharge gifts only. UpdateBubble, called just below, widens
        // the check to welfare and activity sources.
        ExtendFuncHelper.TrySetActive(m_eventBubble, RechargeGiftManager.HasAccummultiveRechargeGift() || RechargeGiftManager.HasTodayFirstRechargeGift());


        ExtendFuncHelper.TrySetActive(m_newPlayerAward, ActivityFrameDataManager.IsNewPlayer());
        // The old-player icon needs both the old-player flag and IsOldPlayActOpen, which reads the
        // theme line's end time.
        ExtendFuncHelper.TrySetActive(m_oldPlayerAward, ActivityFrameDataManager.oldPlayerInfo_isOld && IsOldPlayActOpen());

        UpdateBubble();

        VipDataManager.Instance.ReqWeeklyGiftStatus();
        NetLayer.Send(new tos_player_welfare_data());

        NetLayer.Send(new tos_player_signin_data());

        if (UIManager.GetPanel<PanelPvpRoomList>() != null)
        {
            UIManager.GetPanel<PanelPvpRoomList>().m_filterRule = "";
        }
        //游戏防沉迷
        if (AntiAddictionManager.Instance.isFirstLoading)
        {
            // Runs only on the first show after loading, because isFirstLoading is cleared right
            // after. The warning text appears only on web when anti_addiction_open is 1, and the
            // check panel pops while the state is still NotCheck.
            if (Driver.m_platform == EnumPlatform.web && ConfigMisc.GetInt("anti_addiction_open") == 1)
            {//暂时外网没开放防沉迷  第三方平台同6001需求
                UIManager.ShowTipPanelInLayer("Остерегайтесь пиратских подделок\nНе поддавайтесь на уловки мошенников\nНе увлекайтесь игрой\n Разумно планируйте время игры и следите за своим здоровьем", UIManager.GetLayer(LayerType.AnitAddiction));
            }
            if (AntiAddictionManager.Instance.state == AntiAddictionState.NotCheck)
            {
                UIManager.PopPanel<PanelAntiAddiction>(null, true, null, LayerType.AnitAddiction);
            }
        }
        AntiAddictionManager.Instance.isFirstLoading = false;

        // On iOS, server switches hide the event button and lock or unlock the legion entry.
        if (Driver.m_platform == EnumPlatform.ios)
        {
            if (!GlobalConfig.serverValue.activity_open_ios)
            {
                m_btnEvent.SetActive(false);
            }
            if (!GlobalConfig.serverValue.legionWar_open)
            {
                Util.SetGrayShader(m_btnLegion.GetComponent<UnityEngine.UI.Image>());

                ExtendFuncHelper.TrySetActive(m_lockLegion, true);

                UGUIClickHandler.Get(m_btnLegion).onPointerClick -= LegionWar;
                UGUIClickHandler.Get(m_btnLegion).onPointerClick += null;
            }
            else
            {
                ExtendFuncHelper.TrySetActive(m_lockLegion, false);
                Util.SetNormalShader(m_btnLegion.GetComponent<UnityEngine.UI.Image>());
            }
        }

        // m_isTime is true except under the hard-coded calendar condition, and the legion lock and
        // shader follow it. LegionWar reads the same flag.
        System.DateTime nowTime = TimeUtil.GetNowTime();

        m_isTime = true;
        if (nowTime.Year == 2016 && nowTime.Month <= 4 && nowTime.Day < 6)
        {
            m_isTime = false;
        }
        if (m_isTime)
        {
            ExtendFuncHelper.TrySetActive(m_lockLegion, false);
            Util.SetNormalShader(m_btnLegion.GetComponent<UnityEngine.UI.Image>());
        }
        else
        {
            Util.SetGrayShader(m_btnLegion.GetComponent<UnityEngine.UI.Image>());
            ExtendFuncHelper.TrySetActive(m_lockLegion, true);
        }


        NetLayer.Send(new tos_legionwar_my_info());
        // Calling the first-window check on its own first makes sure m_legionStart and m_legionEnd
        // are rebuilt even when, with two windows, checkIsLegionTime2 returns true and
        // short-circuits the || below. UpdateLegionState needs both edge pairs.
        ExtendFuncHelper.TrySetActive(m_legionIsBattle.gameObject, checkIsLegionTime());
        if (legintime >= 2)
        {
            ExtendFuncHelper.TrySetActive(m_legionIsBattle.gameObject, checkIsLegionTime2() || checkIsLegionTime());
        }
        // Same ordering as for legion, so both corps edge pairs exist for UpdateCorpsState.
        ExtendFuncHelper.TrySetActive(m_corpsIsBattle.gameObject, checkIsCorpsTime());
        if (corpstime >= 2)
        {
            ExtendFuncHelper.TrySetActive(m_corpsIsBattle.gameObject, checkIsCorpsTime2() || checkIsCorpsTime());
        }

        if (!AudioManager.IsBgMusicPlaying())
        {
            AudioManager.PlayBgMusic("Hall_1");
        }

        // The new-hand boss button appears while the client flag is unset and the level is below
        // 8. UpdateWorldBoss hides it again once either condition changes.
        if (!GlobalConfig.clientValue.newHandWordBoss_enter && PlayerSystem.roleData.level < 8)
        {
            ExtendFuncHelper.TrySetActive(m_imgNewHandWorldBoss, true);
            m_newHandWorldBossEffect.Play(false);
        }

        lotteryEvent = ConfigManager.GetConfig<ConfigEventList>().GetLine(1661);
        ExtendFuncHelper.TrySetActive(m_discountTime, ConfigManager.GetConfig<ConfigEventList>().IsInLotteryEvent());

        // When the panel is shown with "login" as its first parameter, it reports entry to the SDK
        // with role id, name, level and server.
        if (HasParams())
        {
            if (m_params.Length > 0)
            {
                if (m_params[0] as string == "login")
                {
                    SdkManager.LogEnterGame(PlayerSystem.roleId.ToString(), PlayerSystem.roleData.name, PlayerSystem.roleData.level.ToString(), SdkManager.m_serverId, SdkManager.m_serverName);

                }
            }

        }
    }

    public bool IsOldPlayActOpen()
    {
        ConfigEventThemeLine config = ConfigManager.GetConfig<ConfigEventTheme>().GetLine(20001);
        if (config != null)
        {
            if (TimeUtil.GetNowTimeStamp() < int.Parse(config.EndTime))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when now lies between TimeStart and TimeEnd of the cached line, inclusive at both ends.
    /// </summary>
    public bool IsInLotteryEvent()
    {
        if (lotteryEvent == null)
            return false;
        int nowTime = TimeUtil.GetNowTimeStamp();
        if (nowTime >= int.Parse(lotteryEvent.TimeStart) && nowTime <= int.Parse(lotteryEvent.TimeEnd))
        {
            return true;
        }
        return false;
    }

    void OnFirstPay()
    {
    }

    /// <summary>
    /// Destroys every tracked effect and nulls the references, so OnShow and the check methods
    /// create fresh ones next time. The reward effect fields are nulled even when they were already
    /// null.
    /// </summary>
    public override void OnHide()
    {
        if (m_effect_player != null)
        {
            m_effect_player.Destroy();
            m_effect_player = null;
        }

        if (m_effectReward1 != null)
        {
            m_effectReward1.Destroy();
        }
        m_effectReward1 = null;

        if (m_effectReward2 != null)
        {
            m_effectReward2.Destroy();
        }
        m_effectReward2 = null;

        if (m_effect_legion != null)
        {
            m_effect_legion.Destroy();
            m_effect_legion = null;
        }
        if (m_effect_corps != null)
        {
            m_effect_corps.Destroy();
            m_effect_corps = null;
        }

        if (m_effect_newhand != null)
        {
            m_effect_newhand.Destroy();
            m_effect_newhand = null;
        }

        PanelHall panelHall = UIManager.GetPanel<PanelHall>();
        if (panelHall != null)
        {
            panelHall.SetNameVisible(false);
        }

        CorpsDataManager.IsOpenByHallBattlePanel = false;
    }

    public override void OnBack()
    {
    }

    /// <summary>
    /// Only the global-dispatcher listener is removed here.
    /// </summary>
    public override void OnDestroy()
    {
        GameDispatcher.RemoveEventListener("legion_bubble_tip", updateLegionButtle);
    }


    /// <summary>
    /// Passes welfare data to the online clock. When UpdateView returns false, the login-award time
    /// label is hidden.
    /// </summary>
    public void UpdateOnlineReward(p_welfare_data_toc data)
    {
        if (m_onlineClock != null)
        {
            if (!m_onlineClock.UpdateView(data))
            {
                ExtendFuncHelper.TrySetActive(m_rewardtime, false);
            }
        }
    }

    /// <summary>
    /// Resets all static gift state, with -1 meaning no gift. Zeroing m_limitGiftLastTime lets the
    /// next UpdateLimitGiftTime decrement at once, so the left time goes from 0 to -1 and the icon
    /// is hidden on that tick.
    /// </summary>
    public static void ClearLimitGift()
    {
        m_limitGiftLeftTime = 0;
        m_limitGiftLastTime = 0.0f;
        m_limitGiftId = -1;
        m_finishTime = 0;
    }

    /// <summary>
    /// Real time of the last world boss refresh, used for its 0.5 second throttle.
    /// </summary>
    float m_lastTime = 0f;

    /// <summary>
    /// Static, so the once-per-second gift tick is shared and ClearLimitGift can reset it.
    /// </summary>
    static float m_limitGiftLastTime = 0f;

    /// <summary>
    /// Markers, the boss, the gift timer and the discount marker are updated every frame, even when
    /// the panel is not open. The three clocks tick only while IsOpen is true.
    /// </summary>
    public override void Update()
    {
        System.DateTime date = TimeUtil.GetNowTime();
        UpdateCorpsState();
        UpdateLegionState();
        UpdateWorldBoss(date);

        UpdateLimitGiftTime();
        ExtendFuncHelper.TrySetActive(m_discountTime, ConfigManager.GetConfig<ConfigEventList>().IsInLotteryEvent());

        if (!IsOpen())
        {
            return;
        }
        m_onlineClock.Update();
        m_oldPlayerClock.Update();
        m_lotteryNewClock.Update();
    }

    void OnClickActList(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        UIManager.ShowPanel<PanelLoginReward>();
    }

    void OnClickRankList(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        PanelRankList.OpenPanel(0);
    }

    /// <summary>
    /// Shows the world boss button, its countdown and its effect by comparing the date with the
    /// start, open and end times from PanelWorldBoss.GetWorldBossTime.
    /// </summary>
    void UpdateWorldBoss(System.DateTime date)
    {
        // Runs before the throttle, so the new-hand boss hides in the first frame after the flag
        // is set or the level reaches 8.
        if (GlobalConfig.clientValue.newHandWordBoss_enter || PlayerSystem.roleData.level >= 8)
        {
            ExtendFuncHelper.TrySetActive(m_imgNewHandWorldBoss, false);
            m_newHandWorldBossEffect.Hide();
        }

        // Refreshes at most every half second of real time.
        if (m_imgWorldBoss == null || (Time.realtimeSinceStartup - m_lastTime < 0.5f))
            return;
        m_lastTime = Time.realtimeSinceStartup;
        System.DateTime timeStart, timeOpen, timeEnd;
        PanelWorldBoss.GetWorldBossTime(date, out timeStart, out timeOpen, out timeEnd);
        bool isInTime = false;
        // Before start the button is hidden. From start to open it counts down to the open time;
        // from open to end it counts down to the end and marks the event open; after the end it is
        // hidden. A span of 5 minutes 7 seconds shows as "05:07", because D2 pads to two digits.
        if (date < timeStart)
        {
            isInTime = false;
            m_worldBossEventOpen = false;
        }
        else if (date < timeOpen)
        {
            isInTime = true;
            System.TimeSpan span = timeOpen - date;
            m_worldBossText.text = string.Format("{0:D2}:{1:D2}", span.Minutes,span.Seconds);
            m_worldBossEventOpen = false;
        }
        else if (date < timeEnd)
        {
            isInTime = true;
            System.TimeSpan span = timeEnd - date;
            m_worldBossText.text = string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
            // The effect plays and sorting is rebuilt only on the change into the open state, not
            // on every refresh.
            if (!m_worldBossEventOpen)
            {
                m_worldBossEffect.Play(false);
                SortingOrderRenderer.RebuildAll();
            }
            m_worldBossEventOpen = true;
        }
        else
        {
            isInTime = false;
            m_worldBossEventOpen = false;
        }
        // At level 8 or below the button stays hidden in every phase, matching the level-above-8
        // check in OnClickWorldBoss.
        if (PlayerSystem.roleData.level <= 8)
        {
            isInTime = false;
        }
        ExtendFuncHelper.TrySetActive(m_imgWorldBoss, isInTime);
        // For eligible players, the effect is hidden whenever the event is not open.
        if (!m_worldBossEventOpen && PlayerSystem.roleData.level > 8)
        {
            m_worldBossEffect.Hide();
        }
    }

    void Toc_player_item_equip_data(toc_player_item_equip_data data)
    {
        ModelDisplay.UpdateModel();
    }

    /// <summary>
    /// Waits 0.05 seconds via TimerManager before refreshing the model after an equip message.
    /// </summary>
    void Toc_player_equip_item(toc_player_equip_item data)
    {

        TimerManager.SetTimeOut(0.05f, () =>
        {
            ModelDisplay.UpdateModel();
        });

    }

    /// <summary>
    /// Static so that message handlers can use it. Before Init has found the icon it does nothing.
    /// </summary>
    public static void UpdateLimitGift(bool isShow)
    {
        if (m_limitGiftGo != null)
        {
            ExtendFuncHelper.TrySetActive(m_limitGiftGo, isShow);
        }
    }

    /// <summary>
    /// Lowers the shared left time by one at most once per real second. While time is left it
    /// writes the formatted time to the icon and to an open gift panel; at zero or below it hides
    /// the icon and closes that panel.
    /// </summary>
    void UpdateLimitGiftTime()
    {
        if (Time.realtimeSinceStartup - m_limitGiftLastTime >= 1.0f)
        {
            m_limitGiftLastTime = Time.realtimeSinceStartup;
            --m_limitGiftLeftTime;
        }
        if (m_limitGiftLeftTime > 0)
        {
            m_limitGiftTimeText.text = TimeUtil.FormatTime(m_limitGiftLeftTime);
            if (UIManager.IsOpen<PanelLimitGift>())
            {
                UIManager.GetPanel<PanelLimitGift>().UpdateLeftTime(m_limitGiftLeftTime);
            }
        }
        else
        {
            UpdateLimitGift(false);
            if (UIManager.IsOpen<PanelLimitGift>())
            {
                UIManager.GetPanel<PanelLimitGift>().HidePanel();
            }
        }
    }

    /// <summary>
    /// Pops the gift panel with the gift id, the seconds left and the item array, in that order.
    /// </summary>
    void OpenLimitGiftPanel(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {

        UIManager.PopPanel<PanelLimitGift>(new object[] { m_limitGiftId, m_limitGiftLeftTime, m_limitGiftArr });
    }

    /// <summary>
    /// The fight video panel receives the same three gift values as the gift panel.
    /// </summary>
    void OpenFightVideoPanel(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {

        UIManager.ShowPanel<PanelFightVideo>(new object[] { m_limitGiftId, m_limitGiftLeftTime, m_limitGiftArr });
    }

    /// <summary>
    /// Shows the not-available notice and returns when the SDK lacks the GetChuShouTV function.
    /// </summary>
    void OpenLiveVideoTV(GameObject target, UnityEngine.EventSystems.PointerEventData evenData)
    {
        Logger.Log("ClickChuShouTV、、、、");
        if (!SdkManager.IsSupportFunction("GetChuShouTV"))
        {
            UIManager.ShowNoThisFunc();
            return;
        }
        SdkManager.ShowChuShouTV();
    }

    void OpenFacebook(GameObject target, UnityEngine.EventSystems.PointerEventData evenData)
    {
        Logger.Log("OpenFacebook、、、、");
        SdkManager.HallOpenFacebook();
    }

    void OpenGoogle(GameObject target, UnityEngine.EventSystems.PointerEventData evenData)
    {
        // Starts sign-in only when the current SDK is an AndroidHkSdk; otherwise the click does
        // nothing.
        var androidHkSdk = SdkManager.CurrentSdk as AndroidHkSdk;
        if (androidHkSdk != null)
            androidHkSdk.GoogleSignIn();
    }

    /// <summary>
    /// Stores the reply's timestamp as the finish time that InitEvent checks. It also resets the
    /// PlayerPrefs flag to 0, so the next gift message that arrives while the settle panel is open
    /// pops the gift panel once.
    /// </summary>
    void Toc_player_timelimit_gift_time(toc_player_timelimit_gift_time data)
    {
        int nowStamp = TimeUtil.GetNowTimeStamp();
        int secondLeft = nowStamp - data.timestamp;
        m_finishTime = data.timestamp;
        Logger.Log("timeStamp  = " + secondLeft + "   m_finishTime = " + m_finishTime);
        UnityEngine.PlayerPrefs.SetInt("settle_opne_limitGift_panel", 0);
    }
    /// <summary>
    /// Converts the message through TimeUtil.GetRemainTime into remaining seconds and stores the id
    /// and items. The icon shows only with time left and an unbought tier. With the settle panel
    /// open and the flag at 0, the gift panel pops and the flag becomes 1, so it does not pop again
    /// until the next gift-time reply.
    /// </summary>
    private static void Toc_player_timelimit_gift(toc_player_timelimit_gift limitGift)
    {
        int leftTime = (int)TimeUtil.GetRemainTime((uint)limitGift.second_left).TotalSeconds;
        m_limitGiftLeftTime = leftTime;
        m_limitGiftId = limitGift.gift_id;
        m_limitGiftArr = limitGift.item_list;
        if (m_limitGiftLeftTime > 0 && isShowLimitIcon())
        {
            UpdateLimitGift(true);
        }
        else
        {
            UpdateLimitGift(false);
        }
        if (UIManager.IsOpen<PanelSettle>() && UnityEngine.PlayerPrefs.GetInt("settle_opne_limitGift_panel") == 0)
        {	
            UnityEngine.Debug.Log("00000000000000000000000000000 == " + m_limitGiftLeftTime);
            UIManager.PopPanel<PanelLimitGift>(new object[] { m_limitGiftId, m_limitGiftLeftTime, m_limitGiftArr });
            UnityEngine.PlayerPrefs.SetInt("settle_opne_limitGift_panel", 1);
        }
    }

    /// <summary>
    /// For the character gift type the icon hides once three items are bought; for any other type
    /// it hides after one. An empty array gives true. With buy values 1,0,1,1,0 the character type
    /// reaches its third purchase at the fourth item and returns false.
    /// </summary>
    static bool isShowLimitIcon()
    {

        bool isShow = true;
		
        int boughtCount = 0;
        if (m_limitGiftId == (int)p_LimitGiftType.p_limitCharacter_type)
        {//限时英雄礼包 多档位显示
            
            for (int i = 0; i < m_limitGiftArr.Length; i++)
            {
                if (m_limitGiftArr[i].buy == 1)
                {
                    ++boughtCount;
                    if (boughtCount == 3)
                    {
                        return false;
                    }
                }
            }
        }
        else
        {//全场转折打折 只有一个档位
            for (int i = 0; i < m_limitGiftArr.Length; i++)
            {
                if (m_limitGiftArr[i].buy == 1)
                {
                    return false;
                }
            }
        }
        return isShow;
    }

    /// <summary>
    /// Ignores an empty reward_id. Every item with a matching reward_id is marked bought, then icon
    /// visibility is recomputed, and an open gift panel is either hidden or refreshed with the
    /// updated items.
    /// </summary>
    private static void Toc_player_timelimit_gift_buy(toc_player_timelimit_gift_buy data)
    {
        if (data.reward_id != "")
        {
            for (int i = 0; i < m_limitGiftArr.Length; i++)
            {
                if (data.reward_id == m_limitGiftArr[i].reward_id)
                {
                    m_limitGiftArr[i].buy = 1;
                }
            }

            bool show = isShowLimitIcon();
            UpdateLimitGift(show);
            if (UIManager.IsOpen<PanelLimitGift>())
            {
                if (!show)
                    UIManager.GetPanel<PanelLimitGift>().HidePanel();
                else
                    UIManager.GetPanel<PanelLimitGift>().UpdateView(m_limitGiftArr);
            }
        }
    }



    /// <summary>
    /// Hides the seven-day icon when the signed-in count is negative or has reached the number of
    /// config entries; otherwise it shows the icon. With 7 entries, counts 0–6 show it and 7 hides
    /// it. The result is also kept in the static showSevenDay for the next Init.
    /// </summary>
    void Toc_player_signin_data(toc_player_signin_data data)
    {
        if (data.day_signin.signined_times >= ConfigManager.GetConfig<ConfigSevenDaySignin>().m_dataArr.Length || data.day_signin.signined_times < 0)
        {
            ExtendFuncHelper.TrySetActive(imgSevenDay, false);
            showSevenDay = false;
        }
        else
        {
            ExtendFuncHelper.TrySetActive(imgSevenDay, true);
            showSevenDay = true;
        }
    }



    /// <summary>
    /// Pops the legion map first. The first-time panel then also pops unless the tag list holds the
    /// first tag with value 1; a null tag list counts as not seen.
    /// </summary>
    void Toc_legionwar_data(toc_legionwar_data data)
    {
        UIManager.PopPanel<PanelLegionMap>(null, false, null);

        bool firstopen = false;
        bool useropen = false;
        if (PlayerSystem.m_tagList != null)
        {
            for (int i = 0; i < PlayerSystem.m_tagList.Count; i++)
            {
                if (PlayerSystem.m_tagList[i].tag_id == (int)EN_TagId.first)
                {
                    firstopen = true;
                    if (PlayerSystem.m_tagList[i].value == 1)
                    {
                        useropen = true;
                    }
                }
            }
        }
        if (!firstopen || !useropen)
        {
            UIManager.PopPanel<PanelLegionFirst>();
        }
    }

    /// <summary>
    /// Switches the legion marker and its effect only when the in-window result differs from the
    /// marker's active state, so the effect is not recreated every frame.
    /// </summary>
    void UpdateLegionState()
    {
        // TimeUtil.GetNowTime is used here, the same clock the window edges are built from.
        m_nowTime = TimeUtil.GetNowTime();
        // The flag follows whether now lies inside either window edge pair last built in OnShow;
        // the edges are not rebuilt here.
        bool inWindow = (m_nowTime >= m_legionStart && m_nowTime <= m_legionEnd) || (m_nowTime >= m_legionStart2 && m_nowTime <= m_legionEnd2);
        if (inWindow)
        {
            if (!m_legionIsBattle.gameObject.activeSelf)
            {
                ExtendFuncHelper.TrySetActive(m_legionIsBattle.gameObject, true);
                if (m_effect_legion == null)
                {
                    m_effect_legion = UIEffect.ShowEffectBefore(m_legionPoint.transform, "UI_zhuye_kapai_01", new Vector3(-85f, 25f, 0f));
                }
            }
        }
        if (!inWindow)
        {
            if (m_legionIsBattle.gameObject.activeSelf)
            {
                ExtendFuncHelper.TrySetActive(m_legionIsBattle.gameObject, false);
                if (m_effect_legion != null)
                {
                    m_effect_legion.Destroy();
                    m_effect_legion = null;
                }
            }
        }
    }

    /// <summary>
    /// Corps counterpart of UpdateLegionState. It uses the edges built by checkIsCorpsTime and
    /// checkIsCorpsTime2 in OnShow, and shares m_effect_corps with them.
    /// </summary>
    void UpdateCorpsState()
    {
        m_nowTime = TimeUtil.GetNowTime();
        bool inWindow = (m_nowTime >= m_corpStart && m_nowTime <= m_corpEnd) || (m_nowTime >= m_corpStart2 && m_nowTime <= m_corpEnd2);
        if (inWindow)
        {
            if (!m_corpsIsBattle.gameObject.activeSelf)
            {
                ExtendFuncHelper.TrySetActive(m_corpsIsBattle.gameObject, true);
                if (m_effect_corps == null)
                {
                    m_effect_corps = UIEffect.ShowEffectBefore(m_corpsPoint.transform, "UI_zhuye_kapai_01", new Vector3(-85f, 25f, 0f));
                }
            }
        }
        if (!inWindow)
        {
            if (m_corpsIsBattle.gameObject.activeSelf)
            {
                ExtendFuncHelper.TrySetActive(m_corpsIsBattle.gameObject, false);
                if (m_effect_corps != null)
                {
                    m_effect_corps.Destroy();
                    m_effect_corps = null;
                }
            }
        }
    }



    /// <summary>
    /// Lottery event line cached in OnShow and read by IsInLotteryEvent.
    /// </summary>
    ConfigEventListLine lotteryEvent;

    /// <summary>
    /// Discount marker under the lottery icon, found in Init.
    /// </summary>
    GameObject m_discountTime;

}
