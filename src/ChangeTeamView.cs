/*
 * Shows a spectator panel under a given parent and moves the camera between players while the
 * local player is dead, spectating a battle, or in the hide-mode switch view. Init loads the panel
 * and subscribes to game events. The handlers rebuild m_listCamps, a list of player ids, and
 * NextTeamPlayer walks it from m_iCampIndex to the next living player. FlushPlayerInfo then shows
 * that player's name and weapon and records the player as watched, and the caller dispatches the
 * camera switch. After a handled death, clicks are blocked for three seconds before the view moves
 * on. The watched ids are static so other code can read them through the properties, and OnDestroy
 * removes every dispatcher listener and resets those ids.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChangeTeamView : MonoBehaviour {
    private Transform m_Parent;
    /// <summary>
    /// Static so RootTeamViewer can expose the panel without an instance; each Init replaces it
    /// with a newly loaded panel.
    /// </summary>
    private static GameObject m_rootTeamViewer;

    private GameObject goTip;
    private GameObject goChangeBtn;
    /// <summary>
    /// Player id of the watched player, 0 when none. FlushPlayerInfo sets it; it is cleared on the
    /// main player's revive, on destroy, and when the local player becomes a fighter in turn mode.
    /// </summary>
    private static int m_iSelectPlayerId = 0;
    /// <summary>
    /// Pid of the watched player, -1 when none; set and cleared together with m_iSelectPlayerId.
    /// </summary>
    private static long m_watchedPlayerPid = -1;
    /// <summary>
    /// Camp of the last player shown by FlushPlayerInfo; OnPlayerJoin only hands the view to a
    /// joiner from this camp.
    /// </summary>
    private int m_selectCamp;
    /// <summary>
    /// Player ids that NextTeamPlayer cycles through; each handler rebuilds it before picking a
    /// player.
    /// </summary>
    private List<int> m_listCamps;
    /// <summary>
    /// Cursor into m_listCamps. It can fall out of range when the list is rebuilt, so
    /// NextTeamPlayer wraps it before stepping.
    /// </summary>
    private int m_iCampIndex;

    private GameObject m_goNameBg;
    private GameObject m_goNameTxt;

    private Button m_btnLeft;
    private Button m_btnRight;
    private UGUIClickHandler m_chLeft;
    private UGUIClickHandler m_chRight;

    /// <summary>
    /// True while the hide switch view is shown; it lets OnTeamerViewSwitchToNext and OnPlayerDie
    /// act while the main player is alive.
    /// </summary>
    private bool m_bSwitchHide = false;
    private GameObject m_goContent;
    /// <summary>
    /// Handle of the pending post-death BeforeSwitchToNext timer, -1 when none; OnUpdateBattleState
    /// cancels it on a die state.
    /// </summary>
    private int m_dieSwitchTimer = -1;

    /// <summary>
    /// Set when no living player was found outside battle-view mode; the next player_join retries
    /// the switch.
    /// </summary>
    private bool m_bIsForceChangeTeamCamp = false;

    /// <summary>
    /// Blocks left/right clicks while the post-death timer runs, so the view stays on the dead
    /// player for the delay.
    /// </summary>
    private bool m_skipPressEvent;
    /// <summary>
    /// Set by OnPlayerDie in spy mode when the view fell back to another camp; NextTeamPlayer then
    /// skips camp 6 players.
    /// </summary>
    private bool m_flag;

    /// <summary>
    /// Must run before any event arrives, since every handler uses the panel objects found here.
    /// </summary>
    public void Init(Transform parent) {
        m_Parent = parent;
        
        m_rootTeamViewer = ResourceManager.LoadUI("UI/Battle/ViewTeamerView");
        m_rootTeamViewer.name = "TeamerView";
        m_rootTeamViewer.transform.SetParent(m_Parent, false);

        m_goContent = m_rootTeamViewer.transform.Find("content").gameObject;
        // Needs m_goContent from the line above, because ShowViewer toggles it too.
        ShowViewer(false);

        goTip = m_rootTeamViewer.transform.Find("tip_img").gameObject;
        goChangeBtn = m_goContent.transform.Find("changeBtn").gameObject;
        goChangeBtn.TrySetActive(false);
        m_chLeft = UGUIClickHandler.Get(m_goContent.transform.Find("PreBtn"));
        m_chRight = UGUIClickHandler.Get(m_goContent.transform.Find("NextBtn"));
        m_btnLeft = m_goContent.transform.Find("PreBtn").GetComponent<Button>();
        m_btnRight = m_goContent.transform.Find("PreBtn").GetComponent<Button>();

        // In turn mode only the arena update and clicks are wired, so kill, revive, join, leave
        // and hide events are not handled; the arena round update decides when to spectate.
        if (WorldManager.singleton.isFightInTurnModeOpen)
        {
            GameDispatcher.AddEventListener("proxy_player_arena_round_info_updated", OnArenaInfoUpdate);
            m_chLeft.onPointerClick += OnClickLeft;
            m_chRight.onPointerClick += OnClickRight;
        }
        else
        {
            InitEvent();
        }
        GameDispatcher.AddEventListener<int>("player_actorprop_update", OnPlayerActorPropUpdate);
        GameDispatcher.AddEventListener<bool>("ui_enable_switch_view_btn", EnableSwitch);
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.AddEventListener("ui_hide_chage_view", SwitchFreeView);
        GameDispatcher.AddEventListener("ui_switch_person_view", SwitchPersonView);
        // A battle spectator starts watching the first rule camp at once; a main player already
        // dead when the panel is created starts on his own camp.
        if (WorldManager.singleton.isViewBattleModel) {
            watchModelView();
        }
        else if (MainPlayer.singleton != null && MainPlayer.singleton.isDead) {
            OnPlayerStartDie();
        }
    }

    private void InitEvent() {
        m_chLeft.onPointerClick += OnClickLeft;
        m_chRight.onPointerClick += OnClickRight;

        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int,int>("player_killed", OnPlayerDie);
        GameDispatcher.AddEventListener<BasePlayer>("player_set_state", OnPlayerSetState);
        GameDispatcher.AddEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.AddEventListener<BasePlayer>("player_leave", OnPlayerLeave);
        GameDispatcher.AddEventListener<BasePlayer>("player_join", OnPlayerJoin);
        GameDispatcher.AddEventListener("player_hide_switch", SwitchViewHide);
        GameDispatcher.AddEventListener("player_hide_switch_back", SwitchHideBack);
    }
    /// <summary>
    /// Arrow keys do nothing while PanelBattle.isPcChatLimit is set, and only act while the panel
    /// is shown; the click handlers ignore their sender and event data, so null is passed.
    /// </summary>
    void shortCutKeyArrowLeft() {
        if(PanelBattle.isPcChatLimit){
            return;
        }
        if (m_rootTeamViewer.activeSelf) {
            OnClickLeft(null,null);
        }
    }
    void shortCutKeyArrowRight() {
        if (PanelBattle.isPcChatLimit) {
            return;
        }
        if (m_rootTeamViewer.activeSelf) {
            OnClickRight(null, null);
        }
    }

    /// <summary>
    /// The mouse variants skip the chat-limit check; the right one acts only on the press, when
    /// isDown is true.
    /// </summary>
    void shortCutKeyMouseLeft() {
        if (m_rootTeamViewer.activeSelf) {
            OnClickLeft(null, null);
        }
    }
    void shortCutKeyMouseRight(bool isDown) {
        if (isDown && m_rootTeamViewer.activeSelf) {
            OnClickRight(null, null);
        }
    }
    /// <summary>
    /// Clearing the static ids here means readers of watchedPlayerID and watchedPlayerPid see no
    /// target once the panel is gone.
    /// </summary>
    public void OnDestroy() {
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int,int>("player_killed", OnPlayerDie);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_set_state", OnPlayerSetState);
        GameDispatcher.RemoveEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.RemoveEventListener<int>("player_actorprop_update", OnPlayerActorPropUpdate);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_leave", OnPlayerLeave);
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_join", OnPlayerJoin);
        GameDispatcher.RemoveEventListener("player_hide_switch", SwitchViewHide);
        GameDispatcher.RemoveEventListener("player_hide_switch_back", SwitchHideBack);
        GameDispatcher.RemoveEventListener("proxy_player_arena_round_info_updated", OnArenaInfoUpdate);
        GameDispatcher.RemoveEventListener<bool>("ui_enable_switch_view_btn", EnableSwitch);
        GameDispatcher.RemoveEventListener("ui_hide_chage_view", SwitchFreeView);
        GameDispatcher.RemoveEventListener("ui_switch_person_view", SwitchPersonView);
        m_iSelectPlayerId = 0;
        m_watchedPlayerPid = -1;
    }

    /// <summary>
    /// On each arena round update a local fighter hides the panel and clears the watched ids, while
    /// a non-fighter starts spectating the same way Init does.
    /// </summary>
    void OnArenaInfoUpdate()
    {
        if(!WorldManager.singleton.isFightInTurnModeOpen || FightInTurnBehavior.singleton == null)
        {
            return;
        }
        if(FightInTurnBehavior.singleton.isSelfFighter)
        {
            ShowViewer(false);
            m_iSelectPlayerId = 0;
            m_watchedPlayerPid = -1;
        }
        else
        {
            if (WorldManager.singleton.isViewBattleModel)
            {
                watchModelView();
            }
            else if (MainPlayer.singleton != null && MainPlayer.singleton.isDead)
            {
                OnPlayerStartDie();
            }
        }
    }

    /// <summary>
    /// Toggles both the root and the content node, and tells other UI whether to show the
    /// switch-view button.
    /// </summary>
    private void ShowViewer(bool isShow) {
        m_rootTeamViewer.TrySetActive(isShow);
        m_goContent.TrySetActive(isShow);
        GameDispatcher.Dispatch("ui_show_switch_view_btn", isShow);
    }
    /// <summary>
    /// Chooses which players GetCampTeams returns: battle spectators get all players, others only
    /// one camp, and survival-type or Dota modes leave AI out. Example: a spectator in Dota mode
    /// gets AllNoAI.
    /// </summary>
    PlayerType GetPlayerType(){
        if (WorldManager.singleton.isViewBattleModel) {
            return WorldManager.singleton.isSurvivalTypeModeOpen || WorldManager.singleton.isDotaModeOpen ? PlayerType.AllNoAI : PlayerType.All;
        }

        return WorldManager.singleton.isSurvivalTypeModeOpen || WorldManager.singleton.isDotaModeOpen ? PlayerType.CampNoAI : PlayerType.CampAll;
    }

    /// <summary>
    /// Returns the next living player in m_listCamps in direction dirc, 1 forward and -1 back, or
    /// null. A player counts only when found, with a game object and server data, and alive.
    /// </summary>
    private BasePlayer NextTeamPlayer(int dirc) {
        if (m_listCamps == null || m_listCamps.Count == 0) {
            return null;
        }

        // With one entry there is nothing to cycle, so that player is returned if alive, whatever
        // dirc is.
        if (m_listCamps.Count == 1) {
            BasePlayer temp = WorldManager.singleton.GetPlayerById(m_listCamps[0]);
            if (temp != null && temp.gameObject != null) {
                if(temp.serverData != null){
                    if(temp.alive){
                        return temp;
                    }
                }
            }
            return null;
        }

        int iMax = m_listCamps.Count;
        // Brings a stale or negative cursor back into range. Example: index 5 with 3 entries
        // becomes 2, and index -1 becomes 2.
        m_iCampIndex = ((m_iCampIndex % iMax) + iMax) % iMax;
        int iIndex = m_iCampIndex;
        // Steps one place at a time and stops after a full loop back to the start index, so the
        // start player is tested last. Example: 3 entries, start 0, dirc 1 checks 1, 2, then 0.
        do {
            m_iCampIndex = m_iCampIndex + dirc;
            m_iCampIndex = (m_iCampIndex + iMax) % iMax;
            BasePlayer candidate = WorldManager.singleton.GetPlayerById(m_listCamps[m_iCampIndex]);
            // With m_flag set in spy mode, camp 6 players are passed over; continue still runs the
            // loop test, so the loop still ends after one full turn.
            if(WorldManager.singleton.isSpyModeOpen && m_flag)
            {
                if (candidate != null && candidate.Camp == 6)
                {
                    continue;
                }
            }
            if (candidate != null && candidate.gameObject != null) {
                if(candidate.serverData != null){
                    if(candidate.alive){
                        return candidate;
                    }
                }
            }
        } while (m_iCampIndex != iIndex);

        // Reached when no living player turned up in a full turn; m_iCampIndex is then back at its
        // start value.
        return null;
    }

    /// <summary>
    /// Stops any free view, shows the panel and points the camera at the first living hide teammate
    /// of the main player. m_bSwitchHide is set only when such a teammate is found, but the panel
    /// is shown either way.
    /// </summary>
    private void SwitchViewHide() {
        if (WorldManager.singleton.isHideModeOpen && m_rootTeamViewer != null) {
            if(FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning) {
                FreeViewPlayer.singleton.Stop();
                GameDispatcher.Dispatch("ui_reset_watch_type");
            }
            ShowViewer(true);
            m_listCamps = WorldManager.singleton.GetHideTeams(MainPlayer.singleton);
            BasePlayer player = NextTeamPlayer(1);
            if (player != null) {
                m_bSwitchHide = true;
                FlushPlayerInfo(player);
                GameDispatcher.Dispatch("game_switch_camera_to_partner", player.PlayerId);
            }
        }
    }

    /// <summary>
    /// Hides the panel and weapon list and returns the camera to the main player. A frozen main
    /// player then goes to free view through ui_hide_chage_view, which SwitchFreeView handles;
    /// otherwise a running free view is stopped.
    /// </summary>
    private void SwitchHideBack() {
        if (WorldManager.singleton.isHideModeOpen && m_rootTeamViewer != null) {
            m_bSwitchHide = false;
            goTip.TrySetActive(false);
            GameDispatcher.Dispatch("ui_show_gunlist", false);
            ShowViewer(false);
            GameDispatcher.Dispatch("game_switch_camera_to_partner", MainPlayer.singleton.PlayerId);
            if (MainPlayer.singleton.IsFrezee) {
                GameDispatcher.Dispatch("ui_hide_chage_view");
            }
            else if(FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning){
				FreeViewPlayer.singleton.Stop();
				GameDispatcher.Dispatch("ui_reset_watch_type");
			}
        }
    }

    /// <summary>
    /// Steps back from the watched player. The list is rebuilt each click, but m_iCampIndex keeps
    /// its old value, so the step starts from the stored cursor and not from the watched player's
    /// place in the new list.
    /// </summary>
    private void OnClickLeft(GameObject target, UnityEngine.EventSystems.PointerEventData eventData) {
        if (m_skipPressEvent)
            return;
        BasePlayer player = WorldManager.singleton.GetPlayerById(m_iSelectPlayerId);
        if (player == null) {
            return;
        }
        // When the battle info allows spectator switching, update_ESG_View is set on the player
        // being left.
        if (Singleton<PlayerBattleModel>.Instance.battle_info.spectator_switch) {
            player.update_ESG_View = true;
        }
        // FlushPlayerInfo overwrites this if a next player is found.
        m_watchedPlayerPid = player.Pid;

        if (WorldManager.singleton.isHideModeOpen)
        {
            if (MainPlayer.singleton != null) {
                // The list depends on the main player's side: camp 1, or a dead camp 4 main
                // player, cycles GetHumanTeams of the watched player, and any other camp cycles
                // GetHideTeams. Without a main player the old list is reused.
                if (MainPlayer.singleton.Camp == 1 || (MainPlayer.singleton.Camp == 4 && MainPlayer.singleton.isDead)) {
                    m_listCamps = WorldManager.singleton.GetHumanTeams(player);
                }
                else {
                    m_listCamps = WorldManager.singleton.GetHideTeams(player);
                }
            }
            BasePlayer nextPlayer = NextTeamPlayer(-1);
            if (nextPlayer != null) {
                FlushPlayerInfo(nextPlayer);
                GameDispatcher.Dispatch("game_switch_camera_to_partner", nextPlayer.PlayerId);
            }
        }
        else
        {
            // Other modes cycle the watched player's camp, filtered by GetPlayerType.
            m_listCamps = WorldManager.singleton.GetCampTeams(player.Camp, GetPlayerType());
            BasePlayer nextPlayer = NextTeamPlayer(-1);
            if (nextPlayer != null)
            {
                FlushPlayerInfo(nextPlayer);
                GameDispatcher.Dispatch("game_switch_camera_to_partner", nextPlayer.PlayerId);
            }
        }

    }
    /// <summary>
    /// Mirrors OnClickLeft but steps forward with NextTeamPlayer(1).
    /// </summary>
    private void OnClickRight(GameObject target, UnityEngine.EventSystems.PointerEventData eventData) {
        if (m_skipPressEvent)
            return;
        BasePlayer player = WorldManager.singleton.GetPlayerById(m_iSelectPlayerId);
        if (player == null) {
            return;
        }
        if (Singleton<PlayerBattleModel>.Instance.battle_info.spectator_switch) {
            player.update_ESG_View = true;
        }
        if (WorldManager.singleton.isHideModeOpen)
        {
            if (MainPlayer.singleton != null) {
                if (MainPlayer.singleton.Camp == 1 || (MainPlayer.singleton.Camp == 4 && MainPlayer.singleton.isDead)) {
                    m_listCamps = WorldManager.singleton.GetHumanTeams(player);
                }
                else {
                    m_listCamps = WorldManager.singleton.GetHideTeams(player);
                }
            }
            BasePlayer nextPlayer = NextTeamPlayer(1);
            if (nextPlayer != null) {
                FlushPlayerInfo(nextPlayer);
                GameDispatcher.Dispatch("game_switch_camera_to_partner", nextPlayer.PlayerId);
            }
        }
        else
        {
            m_listCamps = WorldManager.singleton.GetCampTeams(player.Camp, GetPlayerType());
            BasePlayer nextPlayer = NextTeamPlayer(1);
            if (nextPlayer != null)
            {
                FlushPlayerInfo(nextPlayer);
                GameDispatcher.Dispatch("game_switch_camera_to_partner", nextPlayer.PlayerId);
            }
        }
    }
    /// <summary>
    /// Starts battle-spectator viewing at the first camp listed for the current game rule; it logs
    /// an error and does nothing if the rule line or its camp list is missing.
    /// </summary>
    private void watchModelView() {
        ConfigGameRule cfgGR = ConfigManager.GetConfig<ConfigGameRule>();
        ConfigGameRuleLine cfgGRL = cfgGR.GetLine(WorldManager.singleton.gameRule);
        if (cfgGRL == null || cfgGRL.AllCamp.Length < 1) {
            Logger.Error("watchModelView, no camp---");
            return;
        }

        m_listCamps = WorldManager.singleton.GetCampTeams(cfgGRL.AllCamp[0], GetPlayerType());
        // With cursor 0 and step 1, a list of two or more tries the second entry first and the
        // first entry last.
        m_iCampIndex = 0;
        OnTeamerViewSwitchToNext();
    }
    /// <summary>
    /// Called when the main player is already dead outside battle-view mode; it cycles his own camp
    /// from cursor 0.
    /// </summary>
    private void OnPlayerStartDie() {
        m_listCamps = WorldManager.singleton.GetCampTeams(MainPlayer.singleton.Camp,GetPlayerType());
        m_iCampIndex = 0;
        OnTeamerViewSwitchToNext();
    }

    /// <summary>
    /// Makes player the watched target: it shows the panel, stores camp, id and pid, draws the name
    /// on a 350x30 background and refreshes the weapon list. A null player or a missing panel
    /// clears the watched ids instead. It never moves the camera; callers dispatch
    /// game_switch_camera_to_partner.
    /// </summary>
    private void FlushPlayerInfo(BasePlayer player) {
        if (m_rootTeamViewer == null || player == null) {
            m_iSelectPlayerId = 0;
            m_watchedPlayerPid = -1;
            return;
        }

        ShowViewer(true);
        m_selectCamp = player.Camp;
        m_iSelectPlayerId = player.PlayerId;
        m_watchedPlayerPid = player.Pid;
 
        RectTransformProp rectTransformPr = new RectTransformProp();
        rectTransformPr.size = new Vector2(350, 30);
        UIHelper.ShowSprite(ref m_goNameBg, "NameBg", "BattleNew", "black_bg", new Vector2(-21, -70), true, rectTransformPr, m_goContent.transform, true);
        TextProp textPr = new TextProp();
        textPr.horizontalWrap = HorizontalWrapMode.Overflow;
        UIHelper.ShowText(ref m_goNameTxt, player.PlayerName, true, new Vector2(0, -70), textPr, m_goContent.transform, true);

        // The tip image is hidden in hide mode and shown in every other mode.
        if (WorldManager.singleton.isHideModeOpen)
            goTip.TrySetActive(false);
        else
            goTip.TrySetActive(true);

        // Players with isCancelDisplayWatchInfo get no weapon list; others have it shown and
        // filled for the watched id.
        if (player.isCancelDisplayWatchInfo) {
            GameDispatcher.Dispatch("ui_show_gunlist", false);
        }
        else {
            GameDispatcher.Dispatch("ui_show_gunlist", true);
            FlushWeaponInfo(m_iSelectPlayerId);
        }
    }

    /// <summary>
    /// In hide mode a camp 4 player shows its character icon with an empty name. Otherwise the
    /// primary body weapon slot gives the icon and display name, and a missing player or missing
    /// server data dispatches nothing.
    /// </summary>
    private void FlushWeaponInfo(int id) {
        BasePlayer player = WorldManager.singleton.GetPlayerById(id);
        if (WorldManager.singleton.isHideModeOpen && player != null && player.serverData != null && player.Camp == 4) {
            Sprite iconHideCharacter = ResourceManager.LoadHideIcon(player.configData.Icon);
            GameDispatcher.Dispatch("ui_update_gunlist2", iconHideCharacter,string.Empty);
        }
        else {
            if (player != null && player.serverData != null) {
                ConfigItemWeaponLine weaponName = null;
                // The slot holds an item id as text and is parsed as an integer; an empty slot
                // still dispatches a null icon and an empty name.
                if (!string.IsNullOrEmpty(player.serverData.propWeapon((int)EWeaponAttachSlot.primBody))) {
                    weaponName = ItemDataManager.GetItemWeapon(int.Parse(player.serverData.propWeapon((int)EWeaponAttachSlot.primBody)));
                }
                Sprite spWeaponIcon = null;
                string name = "";

                if (weaponName != null) {
                    spWeaponIcon = ResourceManager.LoadWeaponIcon(weaponName.ID);
                    name = weaponName.DispName;
                }
                GameDispatcher.Dispatch("ui_update_gunlist2", spWeaponIcon,name);
            }
        }
    }
    /* 特殊模式切换下一个观察目标 重新刷新全部数据 */
    private void OnPlayerSetState(BasePlayer player) {
        // Returns at once without server data, during free view, or outside rescue mode.
        if (player == null || player.serverData == null) {
            return;
        }
        if (FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning) {
            return;
        }
        if (!WorldManager.singleton.isRescueModeOpen) {
            return;
        }
        if (WorldManager.singleton.isViewBattleModel || WorldManager.singleton.isRescueModeOpen || WorldManager.singleton.CheckGameTags("killall", "explode", "ghost")) {
            // Reacts only to the main player or the watched player: a dead one restarts cycling
            // his camp from cursor 0, and a living one gets the camera back.
            if (player == MainPlayer.singleton || m_iSelectPlayerId == player.PlayerId) {
                if (player.isDead) {
                    m_listCamps = WorldManager.singleton.GetCampTeams(player.Camp, GetPlayerType());
                    m_iCampIndex = 0;
                    OnTeamerViewSwitchToNext();
                }
                else if (player.isAlive) {
                    GameDispatcher.Dispatch("game_switch_camera_to_partner", player.PlayerId);

                }
            }
        }
    }
    /// <summary>
    /// Unless the hide switch view is on, a death matters only when the main player died or is not
    /// alive, or is missing. Example: a teammate dies while the main player lives, so this returns.
    /// </summary>
    private void OnPlayerDie(BasePlayer killer, BasePlayer dier, int iLastHitPart, int weapon) {
        if (!m_bSwitchHide) {
            if (!(dier is MainPlayer)) {
                if (MainPlayer.singleton != null && MainPlayer.singleton.alive) {
                    return;
                }
            }
        }
        // A running free view is stopped so the camera can follow the death, unless spectator
        // switching is allowed.
        if(FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning) {
            if (!Singleton<PlayerBattleModel>.Instance.battle_info.spectator_switch) {
                FreeViewPlayer.singleton.Stop();
                GameDispatcher.Dispatch("ui_reset_watch_type");
            }
           
        }
        // Cleared on each handled death; only the spy fallbacks below set it again.
        m_flag = false;
        ConfigItemWeaponLine weaponLine = ItemDataManager.GetItemWeapon(weapon);
        // The view follows the death only in the listed modes, in team hero mode when the killer
        // has actor type 100 at hero level 3, or in the final stage of big head or Dota big head.
        if (WorldManager.singleton.isViewBattleModel || WorldManager.singleton.isRescueModeOpen || WorldManager.singleton.isHideModeOpen || WorldManager.singleton.isFightInTurnModeOpen || WorldManager.singleton.CheckGameTags("killall", "explode", "ghost","spy") || WorldManager.singleton.isZombieTypeModeOpen ||
            (WorldManager.singleton.isTeamHeroModeOpen && killer != null && killer.serverData != null && killer.serverData.actor_type == 100 && TeamHeroBehaviour.singleton != null && TeamHeroBehaviour.singleton.GetTeamHeroInfo(killer.PlayerId) != null && TeamHeroBehaviour.singleton.GetTeamHeroInfo(killer.PlayerId).heroLevel == 3) ||
            (WorldManager.singleton.isBigHeadModeOpen && BigHeadBehavior.singleton !=null && BigHeadBehavior.singleton.isFinalStage) || (WorldManager.singleton.isDotaModeOpen && DotaBigHeadBehavior.singleton != null && DotaBigHeadBehavior.singleton.isFinalStage) ) {
            // Only the death of the main player or of the watched player moves the view.
            if (dier == MainPlayer.singleton || m_iSelectPlayerId == dier.PlayerId) {
                if (WorldManager.singleton.isSpyModeOpen)
                {
                    // For EAT_Monster_Sp2 the list falls back in steps: same camp and actor type,
                    // then the start camp, then camp 2 if the start camp is 1 and camp 1
                    // otherwise, with EAT_Monster_Sp2 players removed and m_flag set.
                    if(dier.serverData.actor_type == (int)EActorType.EAT_Monster_Sp2)
                    {
                        m_listCamps = WorldManager.singleton.GetCampTeamsByActorType(dier.Camp, dier.serverData.actor_type, GetPlayerType());
                        if(m_listCamps.Count == 0)
                        {
                            m_listCamps = WorldManager.singleton.GetCampTeams(dier.StartCamp, GetPlayerType());
                            if(m_listCamps.Count == 0)
                            {
                                if(dier.StartCamp == 1)
                                {
                                    m_listCamps = WorldManager.singleton.GetCampTeams(2, GetPlayerType());
                                }
                                else
                                {
                                    m_listCamps = WorldManager.singleton.GetCampTeams(1, GetPlayerType());
                                }
                                // Removing at i and then stepping i back keeps the next entry from
                                // being skipped. Example: ids [a, b] with a removed, i becomes -1
                                // and then 0, which checks b.
                                for(int i=0;i<m_listCamps.Count;i++)
                                {
                                    BasePlayer player = WorldManager.singleton.GetPlayerById(m_listCamps[i]);
                                    if(player != null && player.serverData.actor_type == (int)EActorType.EAT_Monster_Sp2)
                                    {
                                        m_listCamps.Remove(m_listCamps[i]);
                                        i--;
                                    }
                                }
                                m_flag = true;
                            }
                        }
                    }
                    else
                    {
                        // Other spy players cycle their current camp; if it is empty, the fallback
                        // is camp 2 for a camp 1 player and camp 1 otherwise, with the same
                        // filter.
                        m_listCamps = WorldManager.singleton.GetCampTeams(dier.Camp,GetPlayerType());
                        if(m_listCamps.Count == 0)
                        {
                            if(dier.Camp == 1)
                            {
                                m_listCamps = WorldManager.singleton.GetCampTeams(2, GetPlayerType());
                            }
                            else
                            {
                                m_listCamps = WorldManager.singleton.GetCampTeams(1, GetPlayerType());
                            }
                            for(int i=0;i<m_listCamps.Count;i++)
                            {
                                BasePlayer player = WorldManager.singleton.GetPlayerById(m_listCamps[i]);
                                if(player != null && player.serverData.actor_type == (int)EActorType.EAT_Monster_Sp2)
                                {
                                    m_listCamps.Remove(m_listCamps[i]);
                                    i--;
                                }
                            }
                            m_flag = true;
                        }
                    }
                }
                else
                {
                    // Non-spy modes cycle the dead player's camp.
                    m_listCamps = WorldManager.singleton.GetCampTeams(dier.Camp, GetPlayerType());
                }
                // The dead player is shown first and the cursor reset, so the delayed switch steps
                // from index 0.
                m_iCampIndex = 0;
                FlushPlayerInfo(dier);

                // For a dead main player, rescue mode hides the panel again; in other modes the
                // hide switch view ends.
                if (dier == MainPlayer.singleton) {
                    if (WorldManager.singleton.isRescueModeOpen) {
                        ShowViewer(false);
                    }
                    else if (m_bSwitchHide) {
                        m_bSwitchHide = false;
                    }
                }
                // Clicks stay blocked until BeforeSwitchToNext runs after 3 seconds with the dead
                // player as argument; the stored handle lets OnUpdateBattleState cancel it.
                m_skipPressEvent = true;
                m_dieSwitchTimer = TimerManager.SetTimeOut(3f, BeforeSwitchToNext, dier, false);
            }
        }
    }
    /// <summary>
    /// If the watched player revives and free view is not running, the view stays on him, the
    /// camera points at him again, and game_show_gunscope is sent with 0.
    /// </summary>
    private void OnPlayerRevive(string eventName, BasePlayer who) {
        if (who.PlayerId == m_iSelectPlayerId) {
            if (FreeViewPlayer.singleton == null || !FreeViewPlayer.singleton.isRuning) {
                FlushPlayerInfo(who);
                GameDispatcher.Dispatch("game_switch_camera_to_partner", who.PlayerId);
                GameDispatcher.Dispatch("game_show_gunscope", 0);
            }
        }

        // The rest runs only when the main player revives: the panel is hidden, the HUD goes back
        // to him, and in camp 4 the hide view is undone.
        if (who != MainPlayer.singleton) { return; }
        
        m_iSelectPlayerId = 0;
        m_watchedPlayerPid = -1;
        ShowViewer(false);
        GameDispatcher.Dispatch("game_switch_camera_to_partner", who.PlayerId);

        if (MainPlayer.singleton.serverData != null && MainPlayer.singleton.Camp == 4) {
            SwitchHideBack();
        }
    }

    /// <summary>
    /// Re-enables clicks. In rescue mode a dead main player or FPWatchPlayer makes the scene camera
    /// look at the main player's death point instead of switching.
    /// </summary>
    private void BeforeSwitchToNext(object dier) {
        m_skipPressEvent = false;
        if (WorldManager.singleton.isRescueModeOpen) {
            if ((dier is MainPlayer || dier is FPWatchPlayer) && SceneCameraController.singleton != null) {
                SceneCameraController.singleton.LookMainPlayerDeadPoint();
            }
        }
        else {
            OnTeamerViewSwitchToNext();
        }
    }

    /// <summary>
    /// Returns while the main player is alive unless the hide switch view is on. In hide mode the
    /// list is replaced by the main player's hide teammates, then the next living player is taken
    /// from the current cursor.
    /// </summary>
    private void OnTeamerViewSwitchToNext() {
        if (!m_bSwitchHide && MainPlayer.singleton != null && MainPlayer.singleton.alive) {
            return;
        }
        if (MainPlayer.singleton != null && WorldManager.singleton.isHideModeOpen) {
            m_listCamps = WorldManager.singleton.GetHideTeams(MainPlayer.singleton);
        }

        BasePlayer player = NextTeamPlayer(1);
        // With nobody to show outside battle-view mode, m_bIsForceChangeTeamCamp makes the next
        // join retry.
        if (player == null && WorldManager.singleton.isViewBattleModel == false) {
            m_bIsForceChangeTeamCamp = true;
            return;
        }
        if (player != null && player.alive) {
            FlushPlayerInfo(player);
            GameDispatcher.Dispatch("game_switch_camera_to_partner", player.PlayerId);
        }
    }

    /// <summary>
    /// Only the watched player's prop updates refresh the weapon list; id 0, meaning nobody
    /// watched, is ignored.
    /// </summary>
    private void OnPlayerActorPropUpdate(int id) {
        if (id > 0 && m_iSelectPlayerId == id) {
            FlushWeaponInfo(id);
        }
    }

    /// <summary>
    /// When the watched player leaves, the view moves on within his camp from the current cursor,
    /// which NextTeamPlayer wraps into range.
    /// </summary>
    private void OnPlayerLeave(BasePlayer player) {
        if (FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning) {
            return;
        }
        if (player != null && player.PlayerId == m_iSelectPlayerId) {
            m_listCamps = WorldManager.singleton.GetCampTeams(player.Camp, GetPlayerType());
            OnTeamerViewSwitchToNext();
        }
    }

    /// <summary>
    /// Any die state cancels a pending post-death switch and unblocks clicks.
    /// </summary>
    private void OnUpdateBattleState(SBattleState data) {
        if (FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning) {
            return;
        }
        int iState = data.state;
        if (iState == (int)EPlayerState.PS_Die) {
            if (m_dieSwitchTimer != -1) {
                TimerManager.RemoveTimeOut(m_dieSwitchTimer);
                m_skipPressEvent = false;
                m_dieSwitchTimer = -1;
            }
        }
        // Outside battle-view mode, in rescue, explode, ghost or zombie-type modes, a die state
        // moves to the next player and a quit state hides the panel.
        if (!WorldManager.singleton.isViewBattleModel){
            if (WorldManager.singleton.isRescueModeOpen || WorldManager.singleton.CheckGameTags("explode", "ghost") || WorldManager.singleton.isZombieTypeModeOpen) {
                switch (data.state) {
                    default: break;
                    case (int)EPlayerState.PS_Die: {
                            OnTeamerViewSwitchToNext();
                        }
                        break;
                    case (int)EPlayerState.PS_Quit: {
                            ShowViewer(false);
                        }
                        break;
                    }
                }
        }
    }

    /// <summary>
    /// A pending forced switch is retried first; otherwise only battle spectators react to joins.
    /// </summary>
    private void OnPlayerJoin(BasePlayer player) {
        if (player == null || player.serverData == null) {
            return;
        }
        if (FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning) {
            return;
        }
        if(m_bIsForceChangeTeamCamp){
            m_bIsForceChangeTeamCamp = false;
            OnTeamerViewSwitchToNext();
            return;
        }
        if (!WorldManager.singleton.isViewBattleModel) {
            return;
        }
        BasePlayer current = WorldManager.singleton.GetPlayerById(m_iSelectPlayerId);
        // The joiner is shown if he is the watched player, or if nobody is watched and either the
        // mode is neither survival-type nor Dota or the joiner is not AI. Example: Dota mode,
        // nobody watched, an AI joins, so this falls through.
        if (player == current || (current == null && (!(WorldManager.singleton.isSurvivalTypeModeOpen || WorldManager.singleton.isDotaModeOpen) || !player.isAI))) {
            FlushPlayerInfo(player);
            GameDispatcher.Dispatch("game_switch_camera_to_partner", player.PlayerId);
            return;
        }
        if (player.Camp != m_selectCamp) {
            return;
        }
        // A joiner from the shown camp replaces a watched player who is gone, lacks server data,
        // or is dead.
        if (current == null || current.serverData == null || current.isDead == true) {
            FlushPlayerInfo(player);
            GameDispatcher.Dispatch("game_switch_camera_to_partner", player.PlayerId);
        }

    }

    /// <summary>
    /// Buttons and their click handlers are switched together, so both clicks and button state
    /// follow isEnable.
    /// </summary>
    void EnableSwitch(bool isEnable) {
        m_btnLeft.enabled = isEnable;
        m_btnRight.enabled = isEnable;
        m_chLeft.enabled = isEnable;
        m_chRight.enabled = isEnable;
    }

    /// <summary>
    /// Starts free view and hides the panel, the switch button and the weapon list.
    /// </summary>
    void SwitchFreeView() {
        if (FreeViewPlayer.singleton != null)
        {
            FreeViewPlayer.singleton.Run();
        }
        ShowViewer(false);
        GameDispatcher.Dispatch("ui_show_switch_view_btn", false);
        GameDispatcher.Dispatch("ui_show_gunlist", false);
    }


    /// <summary>
    /// Shows the content again, keeps a living watched player and points the camera back at him,
    /// and otherwise moves to the next player.
    /// </summary>
    private void SwitchPersonView() {
        m_goContent.TrySetActive(true);
        BasePlayer player = WorldManager.singleton.GetPlayerById(m_iSelectPlayerId);
        if(player != null) {
            if(player.isAlive){
                FlushPlayerInfo(player);
                GameDispatcher.Dispatch("game_switch_camera_to_partner", player.PlayerId);
                return;
            }
        }
        OnTeamerViewSwitchToNext();
    }

    public static int watchedPlayerID
    {
        get { return m_iSelectPlayerId; }
    }
    public static long watchedPlayerPid {
        get { return m_watchedPlayerPid; }
    }
    public static GameObject RootTeamViewer
    {
        get { return m_rootTeamViewer; }
    }
}
