/*
 * Drives a two-sided battle HUD: left is the union side (camp 1) and right is the traitor side
 * (camp 2, plus camp 3 in zombie games and camp 4 in hide games). Start finds the child widgets by
 * path, registers four dispatcher listeners, then pulls the current state at once so the HUD is
 * filled before any event arrives. OnBattlingStaticInfoBack is the central refresh: Start calls
 * it, Update calls it once a second, and OnSwitchPlayer calls it. It counts live and total players
 * per side, picks scores by the rule's win type, and sets labels, gray shading and highlight
 * backgrounds for the viewed player's side. The countdown timer is set separately by battle-state,
 * arena-round and big-head events. UIWinCircle clones a template marker once per round and lights
 * one marker per round won.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattlingMode : MonoBehaviour
{
    public int m_iTraitorNum;

    public int m_iUnionNum;

    public float m_iLoopTime;

    public float m_iDownTime;

    public bool m_isDownTimer;

    /// <summary>
    /// Last score passed to SetTraitorCount; Init clears it to zero.
    /// </summary>
    private int m_iTraitorDeadTimes;

    private int m_iUnionDeadTimes;

    private HeadList m_unionHeadList;

    private HeadList m_traitorHeadList;

    private UIImgNumText m_kTraitorWinCount;

    private UIImgNumText m_kUnionWinCount;

    private UIWinCircle m_kTraitorWinCircle;

    private UIWinCircle m_kUnionWinCircle;

    private TextDownWatch m_kDownTimer;

    private Image m_leftMode;

    private Image m_rightMode;

    private ConfigGameRule m_configGameRule;

    private ConfigMapList m_configMapList;

    private UIImgNumText m_kWinParam;

    /// <summary>
    /// Seconds left in the current lock window. OnUpdateBattleState sets it from the rule's GodTime
    /// minus elapsed round time, and Update counts it down each frame.
    /// </summary>
    private float m_fLockTime;

    private Transform leftHeadTrans;

    private Transform rightHeadTrans;

    private GameObject unionBg0;

    private GameObject unionBg1;

    private GameObject rebelBg0;

    private GameObject rebelBg1;

    private GameObject m_unionKillCount;

    private GameObject m_rebelKillCount;

    private UIImgNumText m_unionKillCountTxt;

    private UIImgNumText m_rebelKillCountTxt;

    /// <summary>
    /// Seconds since the last periodic refresh; Update clears it once it reaches one second, and
    /// OnSwitchPlayer clears it too.
    /// </summary>
    private float m_tick;

    private void Start()
    {
        // The lists are created here only if nothing has set them yet, so a later ShowTraitorList
        // or ShowUnionList always has an object to call Init on.
        if (m_traitorHeadList == null)
        {
            m_traitorHeadList = new HeadList();
        }

        if (m_unionHeadList == null)
        {
            m_unionHeadList = new HeadList();
        }

        // A positive count set before Start builds that side's head list straight away; otherwise
        // the first refresh builds it through the properties.
        if (m_iTraitorNum > 0)
        {
            ShowTraitorList(m_iTraitorNum);
        }

        if (m_iUnionNum > 0)
        {
            ShowUnionList(m_iUnionNum);
        }

        m_configGameRule = ConfigManager.GetConfig<ConfigGameRule>();
        m_configMapList = ConfigManager.GetConfig<ConfigMapList>();
        Transform transform = base.gameObject.transform;
        m_kTraitorWinCount = new UIImgNumText(transform.Find("Right/rebeldeadcount"), "b_", "Nums", 0, 3, default(Vector2), 0);
        m_kUnionWinCount = new UIImgNumText(transform.Find("Left/uniondeadcount"), "b_", "Nums", 0, 3, default(Vector2), 0);
        m_kTraitorWinCircle = new UIWinCircle(transform.Find("Right/ow_win_round"), 1 );
        m_kUnionWinCircle = new UIWinCircle(transform.Find("Left/ow_win_round"), 0 );
        m_kDownTimer = ExtendFuncHelper.AddMissingComponent<TextDownWatch>(transform.Find("Middle/time").gameObject);
        m_leftMode = transform.Find("Left/unionlabel").gameObject.GetComponent<Image>();
        m_rightMode = transform.Find("Right/rebellabel").gameObject.GetComponent<Image>();
        leftHeadTrans = transform.Find("Left/unionHead");
        rightHeadTrans = transform.Find("Right/rebelHead");
        unionBg0 = transform.Find("Left/unionBg0").gameObject;
        unionBg1 = transform.Find("Left/unionBg1").gameObject;
        rebelBg0 = transform.Find("Right/rebelBg0").gameObject;
        rebelBg1 = transform.Find("Right/rebelBg1").gameObject;
        m_kWinParam = new UIImgNumText(transform.Find("Middle/count"), "mode", "Battle", 0, -8, default(Vector2), 0);
        m_unionKillCount = transform.Find("Left/unionkillcount").gameObject;
        m_rebelKillCount = transform.Find("Right/rebelkillcount").gameObject;
        m_unionKillCountTxt = new UIImgNumText(transform.Find("Left/unionkillcount/unionkillcounttxt"), "time", "Battle", 0, 1, default(Vector2), 0);
        m_rebelKillCountTxt = new UIImgNumText(transform.Find("Right/rebelkillcount/rebelkillcounttxt"), "time", "Battle", 0, 1, default(Vector2), 0);
        // Each listener added here has a matching removal in OnDestroy, and both must name the
        // same handler and event string for the removal to work.
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.AddEventListener("proxy_player_arena_round_info_updated", OnArenaInfoUpdate);
        GameDispatcher.AddEventListener("proxy_player_big_head_final_time_updated", OnBigHeadFinalTimeUpdate);
        GameDispatcher.AddEventListener<int>("game_switch_camera_to_partner", OnSwitchPlayer);
        // Pulls the current state at once so the HUD does not wait for the first event or the
        // first one-second tick.
        OnBattlingStaticInfoBack();
        OnUpdateBattleState(Singleton<PlayerBattleModel>.Instance.battle_state);
        // Arena and big-head modes have their own countdown sources, so those timers are primed
        // here only when the mode is open.
        if (WorldManager.singleton.isFightInTurnModeOpen)
        {
            OnArenaInfoUpdate();
        }

        if (WorldManager.singleton.isBigHeadModeOpen || WorldManager.singleton.isDotaModeOpen)
        {
            OnBigHeadFinalTimeUpdate();
        }
    }

    /// <summary>
    /// Resets only the stored score values; the widgets keep whatever they last showed until the
    /// next SetTraitorCount or SetUnionCount.
    /// </summary>
    public void Init()
    {
        m_iTraitorDeadTimes = 0;
        m_iUnionDeadTimes = 0;
    }

    /// <summary>
    /// 需要显示的叛军人数
    /// </summary>
    public int traitornum
    {
        get
        {
            return m_iTraitorNum;
        }
        set
        {
            // The list is rebuilt only when the count actually changes. OnBattlingStaticInfoBack
            // assigns this every second, and an equal value then costs nothing.
            int iTraitorNum = m_iTraitorNum;
            m_iTraitorNum = value;
            if (iTraitorNum != m_iTraitorNum)
            {
                ShowTraitorList(m_iTraitorNum);
            }
        }
    }

    public int unionnum
    {
        get
        {
            return m_iUnionNum;
        }
        set
        {
            // Same change check as traitornum: an unchanged union count does not rebuild the left
            // list.
            int iUnionNum = m_iUnionNum;
            m_iUnionNum = value;
            if (iUnionNum != m_iUnionNum)
            {
                ShowUnionList(m_iUnionNum);
            }
        }
    }

    public void SetTraitorCount(int count)
    {
        // Stores the value and shows it on the right-side number widget. OnBattlingStaticInfoBack
        // passes the traitor score, which depends on the win type.
        m_iTraitorDeadTimes = count;
        m_kTraitorWinCount.value = m_iTraitorDeadTimes;
    }

    public void SetUnionCount(int count)
    {
        m_iUnionDeadTimes = count;
        m_kUnionWinCount.value = m_iUnionDeadTimes;
    }

    /// <summary>
    /// 显示叛军人数标记
    /// </summary>
    private void ShowTraitorList(int num)
    {
        // The loader's callbacks fill these locals, which are then passed to Init on the
        // right-side head transform. The true flag is the only argument that differs from the
        // union call.
        Sprite taitorSprite = null;
        ResourceManager.LoadSprite("BattleNew", "blue_point_2", delegate(Sprite sprite)
            {
                taitorSprite = sprite;
            });
        Sprite deadSprite = null;
        ResourceManager.LoadSprite("BattleNew", "dead_point", delegate(Sprite sprite)
            {
                deadSprite = sprite;
            });
        m_traitorHeadList.Init(rightHeadTrans, taitorSprite, deadSprite, num, true);
    }

    /// <summary>
    /// 显示联盟人数标记
    /// </summary>
    private void ShowUnionList(int num)
    {
        // Mirrors ShowTraitorList for the left side, with its own live sprite and the false flag.
        Sprite unionSprite = null;
        ResourceManager.LoadSprite("BattleNew", "yellow_point", delegate(Sprite sprite)
            {
                unionSprite = sprite;
            });
        Sprite deadSprite = null;
        ResourceManager.LoadSprite("BattleNew", "dead_point", delegate(Sprite sprite)
            {
                deadSprite = sprite;
            });
        m_unionHeadList.Init(leftHeadTrans, unionSprite, deadSprite, num, false);
    }

    private void Update()
    {
        // Counts down by frame time and stops once the value reaches zero or below, so it never
        // keeps shrinking far past zero.
        if (m_fLockTime > 0f)
        {
            m_fLockTime -= Time.deltaTime;
        }

        // While the bomb cooldown runs, the visible countdown is forced to zero on every frame and
        // overrides any time set by events.
        if (m_kDownTimer != null && m_kDownTimer.gameObject.activeSelf && BurstBehavior.singleton != null && BurstBehavior.singleton.StartBombCD)
        {
            m_kDownTimer.SetTime = 0f;
        }

        m_tick += Time.deltaTime;
        if (m_tick >= 1f)
        {
            // The tick is reset rather than reduced by one second, so refreshes are at least one
            // second apart even after a long frame.
            m_tick = 0f;
            OnBattlingStaticInfoBack();
        }
    }

    /// <summary>
    /// Each flag picks which of a side's two backgrounds is shown: true activates the "1" object
    /// and hides the "0" object. Example: ShowBg(true, false) shows unionBg1 and rebelBg0.
    /// </summary>
    private void ShowBg(bool left, bool right)
    {
        if (unionBg0 != null)
        {
            ExtendFuncHelper.TrySetActive(unionBg0, !left);
        }

        if (unionBg1 != null)
        {
            ExtendFuncHelper.TrySetActive(unionBg1, left);
        }

        if (rebelBg0 != null)
        {
            ExtendFuncHelper.TrySetActive(rebelBg0, !right);
        }

        if (rebelBg1 != null)
        {
            ExtendFuncHelper.TrySetActive(rebelBg1, right);
        }
    }

    private void OnBattlingStaticInfoBack()
    {
        SBattleInfo battle_info = Singleton<PlayerBattleModel>.Instance.battle_info;
        string gameRule = WorldManager.singleton.gameRule;
        // With no battle info or rule name yet, the whole refresh is skipped and the HUD keeps its
        // previous values.
        if (battle_info == null || string.IsNullOrEmpty(gameRule))
        {
            return;
        }

        List<SBattleCamp> camps = battle_info.camps;
        int unionTotalNum = 0;
        int traitorTotalNum = 0;
        int unionCurNum = 0;
        int traitorCurNum = 0;
        SBattlePlayer me = null;
        SBattlePlayer maxKillPlayer = null;
        int camp = 0;
        
        for (int i = 0; i < camps.Count; i++)
        {
            var campData = camps[i];
            for (var j = 0; j < campData.players.Count; j++)
            {
                var playerData = campData.players[j];
                if (playerData.actor_id == WorldManager.singleton.myid)
                {
                    me = playerData;
                }

                // The first player found with the highest round_kill is kept, because the
                // comparison is strict. Example: kills 3, 5, 5 in visit order keeps the second
                // player.
                if (maxKillPlayer == null || playerData.round_kill > maxKillPlayer.round_kill)
                {
                    maxKillPlayer = playerData;
                }

                // In spy mode a player is placed by start_camp rather than the camp's id, so a
                // player whose current camp differs from the starting one still counts on the
                // starting side.
                camp = (WorldManager.singleton.isSpyModeOpen ? playerData.start_camp : campData.camp);
                // Camp 1 goes to the left; camp 2 goes to the right. Camp 3 in zombie games and
                // camp 4 in hide games also go to the right. Those two tests use the camp's id,
                // not the spy-aware value, and players of any other camp are not counted.
                if (camp == 1)
                {
                    unionTotalNum++;
                    if (playerData.alive)
                    {
                        unionCurNum++;
                    }
                }
                else if (camp == 2 || (campData.camp == 3 && WorldManager.singleton.CheckGameTags("zombie", "zombie_hero", "zombie_ultimate")) || (campData.camp == 4 && WorldManager.singleton.CheckGameTags("hide")))
                {
                    traitorTotalNum++;
                    if (playerData.alive)
                    {
                        traitorCurNum++;
                    }
                }
            }
        }

        // Going through the properties rebuilds a head list only when its total changed. The
        // live/dead split below is updated on every refresh.
        traitornum = traitorTotalNum;
        unionnum = unionTotalNum;
        m_unionHeadList.LiveAndDeadNum(unionCurNum, unionTotalNum - unionCurNum);
        m_traitorHeadList.LiveAndDeadNum(traitorCurNum, traitorTotalNum - traitorCurNum);
        int unionScore = 0;
        int traitorScore = 0;
        string winType = WorldManager.singleton.gameRuleLine.WinType;
        // Win types that match no case leave both scores at zero. For "playerkill" the left shows
        // the local player's kills and the right shows the top killer's kills. The camp-based
        // cases read camps[0] for the left and camps[1] for the right, and use 0 when a camp is
        // missing.
        switch (winType)
        {
            case "playerkill":
                if (me != null)
                {
                    unionScore = me.round_kill;
                }

                if (maxKillPlayer != null)
                {
                    traitorScore = maxKillPlayer.round_kill;
                }

                break;
            case "campkill":
                unionScore = ((camps.Count >= 1) ? camps[0].round_kill : 0);
                traitorScore = ((camps.Count < 2) ? 0 : camps[1].round_kill);
                break;
            case "explode":
            case "spy":
            case "killall":
            case "zombie":
            case "zombie_hero":
            case "ghost":
            case "hide":
            case "arena":
            case "big_head":
            case "team_hero":
                unionScore = ((camps.Count >= 1) ? camps[0].win : 0);
                traitorScore = ((camps.Count < 2) ? 0 : camps[1].win);
                break;
            case "ow":
                // ResoureList is checked for length separately for each index, so a one-entry list
                // still fills the left score.
                if (DaggerPointBehavior.singleton != null && DaggerPointBehavior.singleton.ResoureList() != null && DaggerPointBehavior.singleton.ResoureList().Length > 0)
                {
                    unionScore = DaggerPointBehavior.singleton.ResoureList()[0];
                }

                if (DaggerPointBehavior.singleton != null && DaggerPointBehavior.singleton.ResoureList() != null && DaggerPointBehavior.singleton.ResoureList().Length > 1)
                {
                    traitorScore = DaggerPointBehavior.singleton.ResoureList()[1];
                }
                break;
            case "treasure":
                if (RobTreasureBehavior.singleton != null)
                {
                    unionScore = RobTreasureBehavior.singleton.GetPoint(1);
                    traitorScore = RobTreasureBehavior.singleton.GetPoint(2);
                }

                break;
            case "campscore":
                unionScore = ((camps.Count >= 1) ? camps[0].score : 0);
                traitorScore = ((camps.Count < 2) ? 0 : camps[1].score);
                break;
        }

        ConfigMapListLine mapListLine;
        // Target source, by priority: win_param when positive, but for dagger OW and super hero
        // the map's OwTarget replaces it; otherwise WinRound when positive. If neither applies,
        // the middle number keeps its last value.
        if (battle_info.win_param > 0)
        {
            if (WorldManager.singleton.isDaggerOW || WorldManager.singleton.isSuperHero)
            {
                mapListLine = m_configMapList.GetLine(SceneManager.singleton.curMapId.ToString());
                int owTarget = mapListLine.OwTarget;
                m_kWinParam.value = owTarget;
            }
            else
            {
                m_kWinParam.value = battle_info.win_param;
            }
        }
        else if (WorldManager.singleton.gameRuleLine.WinRound > 0)
        {
            m_kWinParam.value = WorldManager.singleton.gameRuleLine.WinRound;
        }

        if (WorldManager.singleton.isDaggerOW || WorldManager.singleton.isSuperHero || WorldManager.singleton.isTreasure)
        {
            // The round circles are set up only for multi-round games. SetParam creates the
            // markers only on its first call with a count above one, so a later change to WinRound
            // does not resize them.
            if (WorldManager.singleton.gameRuleLine.WinRound > 1)
            {
                m_kUnionWinCircle.SetParam(WorldManager.singleton.gameRuleLine.WinRound);
                m_kTraitorWinCircle.SetParam(WorldManager.singleton.gameRuleLine.WinRound);
                m_kUnionWinCircle.Value = ((camps.Count >= 1) ? camps[0].win : 0);
                m_kTraitorWinCircle.Value = ((camps.Count < 2) ? 0 : camps[1].win);
            }
        }

        // Resets the middle number's position on every refresh; the hide branch below moves it
        // right by 10 for that mode only.
        m_kWinParam.gameObject.transform.localPosition = new Vector3(0f, 0f);
        SetUnionCount(unionScore);
        SetTraitorCount(traitorScore);
        // Kill counters are hidden by default each refresh, and only the team-hero branch shows
        // them again.
        ExtendFuncHelper.TrySetActive(m_unionKillCount, false);
        ExtendFuncHelper.TrySetActive(m_rebelKillCount, false);
        // The camera's current player is used when set, so after a camera switch the highlighted
        // side follows the player being watched, not the local player.
        BasePlayer basePlayer = ((WorldManager.singleton.curPlayer == null) ? MainPlayer.singleton : WorldManager.singleton.curPlayer);
        if (WorldManager.singleton.CheckGameTags("zombie", "zombie_hero", "zombie_ultimate"))
        {
            // The load is skipped when the left image already shows the mode's sprite, so the
            // once-a-second refresh does not reload the images each time. The right image is
            // changed only together with the left.
            if (m_leftMode.sprite == null || m_leftMode.sprite.name != "rule_camp_zombie_1")
            {
                ExtendFuncHelper.SetSprite(m_leftMode, ResourceManager.LoadSprite("Battle", "rule_camp_zombie_1"), "");
                ExtendFuncHelper.SetSprite(m_rightMode, ResourceManager.LoadSprite("Battle", "rule_camp_zombie_2"), "");
                m_leftMode.SetNativeSize();
                m_rightMode.SetNativeSize();
            }

            if (basePlayer != null)
            {
                // A zombie player (camp 3) sees the left label grayed and the right label in
                // color, with the right background highlighted. Any other player sees the reverse.
                bool flag = basePlayer.Camp == 3;
                Util.SetGoGrayShader(m_leftMode.gameObject, flag);
                Util.SetGoGrayShader(m_rightMode.gameObject, !flag);
                ShowBg(!flag, flag);
            }
        }
        else if (WorldManager.singleton.CheckGameTags("hide"))
        {
            m_kWinParam.gameObject.transform.localPosition = new Vector3(10f, 0f);
            if (m_leftMode.sprite == null || m_leftMode.sprite.name != "rule_camp_zombie_1")
            {
                ExtendFuncHelper.SetSprite(m_leftMode, ResourceManager.LoadSprite("Battle", "rule_camp_zombie_1"), "");
                ExtendFuncHelper.SetSprite(m_rightMode, ResourceManager.LoadSprite("Battle", "rule_hide_cat"), "");
                m_kWinParam.gameObject.transform.localPosition = new Vector3(10f, 0f);
                m_leftMode.SetNativeSize();
                m_rightMode.SetNativeSize();
            }

            if (basePlayer != null)
            {
                // In hide mode camp 4 is treated as the right side in the same way camp 3 is in
                // zombie mode.
                bool flag2 = basePlayer.Camp == 4;
                Util.SetGoGrayShader(m_leftMode.gameObject, flag2);
                Util.SetGoGrayShader(m_rightMode.gameObject, !flag2);
                ShowBg(!flag2, flag2);
            }
        }
        else if (WorldManager.singleton.isTeamHeroModeOpen)
        {
            // A zero sizeDelta shrinks both camp labels to nothing without deactivating them, and
            // the kill counters are shown in their place.
            m_leftMode.rectTransform.sizeDelta = Vector2.zero;
            m_rightMode.rectTransform.sizeDelta = Vector2.zero;
            ExtendFuncHelper.TrySetActive(m_unionKillCount, true);
            ExtendFuncHelper.TrySetActive(m_rebelKillCount, true);
            m_unionKillCountTxt.value = ((camps.Count >= 1) ? camps[0].round_kill : 0);
            m_rebelKillCountTxt.value = ((camps.Count < 2) ? 0 : camps[1].round_kill);
            if (basePlayer != null)
            {
                // Team hero tests the live Camp against 2 to pick the highlighted side and changes
                // no gray shading.
                bool flag3 = basePlayer.Camp == 2;
                ShowBg(!flag3, flag3);
            }
        }
        else
        {
            // When no player falls into either side, solo labels are shown with no gray on either
            // side. The early return also leaves the backgrounds as they were.
            if (traitorTotalNum == 0 && unionTotalNum == 0)
            {
                if (m_leftMode.sprite == null || m_leftMode.sprite.name != "rule_camp_solo_1")
                {
                    ExtendFuncHelper.SetSprite(m_leftMode, ResourceManager.LoadSprite("Battle", "rule_camp_solo_1"), "");
                    ExtendFuncHelper.SetSprite(m_rightMode, ResourceManager.LoadSprite("Battle", "rule_camp_solo_2"), "");
                    m_leftMode.SetNativeSize();
                    m_rightMode.SetNativeSize();
                }

                Util.SetGoGrayShader(m_leftMode.gameObject, false);
                Util.SetGoGrayShader(m_rightMode.gameObject, false);
                return;
            }

            if (m_leftMode.sprite == null || m_leftMode.sprite.name != "camp_1")
            {
                ExtendFuncHelper.SetSprite(m_leftMode, ResourceManager.LoadSprite("BattleNew", "camp_1"), "");
                ExtendFuncHelper.SetSprite(m_rightMode, ResourceManager.LoadSprite("BattleNew", "camp_2"), "");
                m_leftMode.SetNativeSize();
                m_rightMode.SetNativeSize();
            }

            if (basePlayer != null)
            {
                // For the "spy" game type the player's starting camp picks the side, which matches
                // how players were counted above.
                int num = ((WorldManager.singleton.gameRuleLine.GameType == "spy") ? basePlayer.StartCamp : basePlayer.Camp);
                bool flag4 = num == 2;
                Util.SetGoGrayShader(m_leftMode.gameObject, flag4);
                Util.SetGoGrayShader(m_rightMode.gameObject, !flag4);
                ShowBg(!flag4, flag4);
            }
        }
    }

    public void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener("proxy_player_arena_round_info_updated", OnArenaInfoUpdate);
        GameDispatcher.RemoveEventListener("proxy_player_big_head_final_time_updated", OnBigHeadFinalTimeUpdate);
        GameDispatcher.RemoveEventListener<int>("game_switch_camera_to_partner", OnSwitchPlayer);
    }

    /// <summary>
    /// Remaining arena time is arena_time minus elapsed round time, and it is applied only while
    /// not yet past the limit. Example: arena_time 60 and round_time 15 give 45 seconds; round_time
    /// 70 leaves the timer unchanged.
    /// </summary>
    private void OnArenaInfoUpdate()
    {
        int @int = ConfigMisc.GetInt("arena_time");
        float round_time = Singleton<PlayerBattleModel>.Instance.battle_info.round_time;
        if (m_kDownTimer != null && round_time <= (float)@int)
        {
            m_kDownTimer.SetTime = (float)@int - round_time;
        }
    }

    private void OnBigHeadFinalTimeUpdate()
    {
        if (BigHeadBehavior.singleton == null)
        {
            return;
        }

        // finalStartTime is divided by 1000, so it is read as milliseconds after the battle start.
        // Example: StartTime 10, realtimeSinceStartup 160 and finalStartTime 120000 give 30
        // seconds elapsed; with big_head_final_time 60 the timer shows 30.
        int finalStartTime = BigHeadBehavior.singleton.finalStartTime;
        int @int = ConfigMisc.GetInt("big_head_final_time");
        float num = Time.realtimeSinceStartup - WorldManager.singleton.StartTime - (float)finalStartTime / 1000f;
        if (m_kDownTimer != null && num <= (float)@int)
        {
            m_kDownTimer.SetTime = (float)@int - num;
        }
    }

    private void OnUpdateBattleState(SBattleState data)
    {
        // Fight-in-turn mode is skipped here because its timer comes from OnArenaInfoUpdate.
        if (!WorldManager.singleton.isFightInTurnModeOpen)
        {
            ConfigGameRuleLine line = m_configGameRule.GetLine(WorldManager.singleton.gameRule);
            ConfigMapListLine line2 = m_configMapList.GetLine(SceneManager.singleton.curMapId.ToString());
            float num = 0f;
            if (WorldManager.singleton.CheckGameTags("hide"))
            {
                // In hide mode the round length is the sum of the map's Hide_time entries.
                // Example: {30, 90} gives 120.
                for (int i = 0; i < line2.Hide_time.Length; i++)
                {
                    num += line2.Hide_time[i];
                }
            }

            float round_time = Singleton<PlayerBattleModel>.Instance.battle_info.round_time;
            // During replay, elapsed round time is scaled by playback speed before it is
            // subtracted from the configured times.
            if (FightVideoManager.isPlayFight)
            {
                round_time *= FightVideoManager.PlaySpeed;
            }

            // State 1 clears the timer, starts the lock window and resets both head lists. State 2
            // shows Time_play minus elapsed time, or the hide total minus elapsed time in hide
            // mode. Example: Time_play 300 and round_time 20 give 280. State 3 passes -1, and any
            // other state passes 0.
            if (data.state == 1)
            {
                m_kDownTimer.SetTime = 0f;
                m_fLockTime = (float)line.GodTime - round_time;
                m_unionHeadList.ResetHeadNum();
                m_traitorHeadList.ResetHeadNum();
            }
            else if (data.state == 2)
            {
                m_kDownTimer.SetTime = (float)line.Time_play - round_time;
                m_fLockTime = (float)line.GodTime - round_time;
                if (WorldManager.singleton.CheckGameTags("hide"))
                {
                    m_kDownTimer.SetTime = num - round_time;
                }
            }
            else if (data.state == 3)
            {
                m_kDownTimer.SetTime = -1f;
            }
            else
            {
                m_kDownTimer.SetTime = 0f;
            }
        }
    }

    private void OnSwitchPlayer(int playerId)
    {
        // The tick is cleared first so the next periodic refresh comes a full second after this
        // immediate one. playerId is not used, because the refresh reads the current player from
        // WorldManager.
        m_tick = 0f;
        OnBattlingStaticInfoBack();
    }
}

public class UIWinCircle
{
    private Transform m_tran;

    private GameObject m_templateGo;

    /// <summary>
    /// Fill direction for won rounds: 0 lights markers from the last slot backward (the left side
    /// is built with 0), and any other value lights them from the first slot forward.
    /// </summary>
    private int m_order;

    private int m_value;

    private GameObject[] m_matchGo;

    /// <summary>
    /// The transform must have a child named "win"; it is kept as the template that SetParam
    /// clones.
    /// </summary>
    public UIWinCircle(Transform tran, int order)
    {
        m_tran = tran;
        m_templateGo = tran.Find("win").gameObject;
        m_order = order;
    }

    public void SetParam(int totalCnt)
    {
        // A count of one or less hides and drops existing markers. A larger count builds markers
        // only when none exist yet, so once built the marker count stays fixed until a count of
        // one or less clears it. Example: SetParam(3) then SetParam(5) keeps three markers.
        if (m_matchGo != null && totalCnt <= 1)
        {
            GameObject[] matchGo = m_matchGo;
            foreach (GameObject obj in matchGo)
            {
                ExtendFuncHelper.TrySetActive(obj, false);
            }

            m_matchGo = null;
        }
        else if (m_matchGo == null)
        {
            m_matchGo = new GameObject[totalCnt];
            for (int i = 0; i < totalCnt; i++)
            {
                m_matchGo[i] = UnityEngine.Object.Instantiate(m_templateGo);
                m_matchGo[i].transform.SetParent(m_tran);
                m_matchGo[i].transform.localScale = Vector3.one;
                ExtendFuncHelper.TrySetActive(m_matchGo[i], true);
            }
        }
    }

    public int Value
    {
        get { return m_value; }
        set
        {
            m_value = value;
            // Every assignment redraws at once, so Value should be set after SetParam has built
            // the markers; before that nothing is drawn.
            Update();
        }
    }

    /// <summary>
    /// Only turns on the "result" child of each counted marker. Example: five markers and value 2
    /// light indices 4 and 3 for order 0, and indices 0 and 1 otherwise.
    /// </summary>
    private void Update()
    {
        if (m_matchGo != null)
        {
            int num = m_matchGo.Length;
            if (m_order == 0)
            {
                for (int i = num - 1; i >= num - m_value; i--)
                {
                    GameObject gameObject = m_matchGo[i].transform.Find("result").gameObject;
                    ExtendFuncHelper.TrySetActive(gameObject, true);
                }

                return;
            }

            for (int j = 0; j < m_value; j++)
            {
                GameObject gameObject2 = m_matchGo[j].transform.Find("result").gameObject;
                ExtendFuncHelper.TrySetActive(gameObject2, true);
            }
        }
    }
}
