/*
 * Connects the battle HUD to the game. InitEvent subscribes handlers to named events, both on
 * GameDispatcher and through the panel's own AddEventListener. It attaches pointer handlers to the
 * HUD buttons. It also turns keyboard events into gameplay input events, which it dispatches again
 * through GameDispatcher. The handlers below do several jobs: they toggle sub-panels, change
 * replay speed, and track taunt-skill readiness in the skillCD, fristCD and lastPressTime fields.
 * They also keep the alert effect alive for a set of player ids, and they build skill item renders
 * that are registered in m_dicSkillItemRender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class PanelBattle : BasePanel
{

    public override void InitEvent()
    {
        GameDispatcher.AddEventListener<BasePlayer>("player_spy_button_update", ShowSpyBtn);        
        AddEventListener<float>("UI_BATTLEPARAM_SETTING_FIGHTDIRECTION_POSITION", changeFightDirection);
        GameDispatcher.AddEventListener<float>("UI_BATTLEPARAM_SETTING_HEAVY_KNIFE_TYPE", changeHeavyKnifeMode);
        GameDispatcher.AddEventListener<float>("UI_BATTLEPARAM_SETTING_JOYSTICK_TYPE", changeJoystick);
        GameDispatcher.AddEventListener<float>("UI_BATTLEPARAM_SETTING_JOYSTICK_MOVE_TYPE", changeJoystickMove);
        GameDispatcher.AddEventListener<float>("UI_BATTLEPARAM_SETTING_CROSS_TYPE", changeCrossType);
        GameDispatcher.AddEventListener<bool>("ui_setcrosshairvisible", SetCrossHairVisible);
        // Round over and battle over both clear the boss HP bars. "game_battle_over" is also
        // subscribed further down to OnBattleOver, so that event reaches two handlers.
        GameDispatcher.AddEventListener("game_battle_round_over", RoundEnd);
        GameDispatcher.AddEventListener("game_battle_over", RoundEnd);
        // When the control layout settles, the positions saved in PlayerPrefs are reapplied to the
        // HUD controls.
        GameDispatcher.AddEventListener("ui_click_stable", delegate() {
            DebugEx.LogDebug("Position--ui_click_stable");
            UpdateUserSetUIPos(ReadControlPosFromPlayerPrefs());
        });
        UGUIClickHandler.Get(m_setting_btn).onPointerClick += delegate (GameObject target, PointerEventData eventData) {
            UIManager.PopPanel<PanelSetting>(null, openNewPanel: true);
        };
        UGUIUpDownHandler.Get(m_audio_btn).onPointerDown += OnAudioBtnActionDown;
		UGUIUpDownHandler.Get(m_audio_btn).onPointerUp += OnAudioBtnActionUp;
        UGUIUpDownHandler.Get(m_goSpy).onPointerDown += OnSpyButtonDown;
        UGUIUpDownHandler.Get(m_goGrenade).onPointerDown += OnGrenadeButtonDown;
        UGUIUpDownHandler.Get(m_goGrenade).onPointerUp += OnGrenadeButtonUp;
        UGUIUpDownHandler.Get(m_goFlashBomb).onPointerDown += OnFlashBombButtonDown;
        UGUIUpDownHandler.Get(m_goFlashBomb).onPointerUp += OnFlashBombButtonUp;

        UGUIClickHandler.Get(m_UnMagnifier).onPointerClick += delegate (GameObject target, PointerEventData eventData) {
            GameDispatcher.Dispatch("ui_cancle_fire");
        };
        UGUIClickHandler.Get(m_Magnifier.gameObject).onPointerClick += OnClickMagnifier;
        UGUIClickHandler.Get(m_goAutoSwitchGun).onPointerClick += delegate (GameObject target, PointerEventData eventData) {
            OnPlayerSwitchNextGun();
        };

        UGUIDragHandler.Get(m_partnerCameraControllPanel).onDrag += OnDragPartnerCameraControll;

        UGUIUpDownHandler.Get(m_goShoot).onPointerDown += OnShootPointerDown;
        UGUIUpDownHandler.Get(m_goShoot).onPointerUp += OnShootPointerUp;

        UGUIClickHandler.Get(m_LoadBullet).onPointerClick += delegate (GameObject target, PointerEventData eventData) {
            GameDispatcher.Dispatch("input_reload_ammo");
        };
        // Jump input is left to the SquatAndJump component. AddMissingComponent keeps a single
        // instance on m_Jump.
        m_Jump.AddMissingComponent<SquatAndJump>();
        // Press crouches and release stands. Both are ignored while there is no main player or
        // while isGunDam is set.
        UGUIUpDownHandler.Get(m_Squat).onPointerDown += delegate (GameObject target, PointerEventData eventData) {
            if (MainPlayer.singleton == null || MainPlayer.singleton.isGunDam) return;
            GameDispatcher.Dispatch("input_crouch");
        };
        UGUIUpDownHandler.Get(m_Squat).onPointerUp += delegate (GameObject target, PointerEventData eventData) {
            if (MainPlayer.singleton == null || MainPlayer.singleton.isGunDam) return;
            GameDispatcher.Dispatch("input_stand");
        };

        UGUIClickHandler.Get(m_bag.gameObject).onPointerClick += ShowBag;
        UGUIClickHandler.Get(m_btnChatType.gameObject).onPointerClick += OnBtnChatTypeClick;
        UGUIClickHandler.Get(m_btnChatInput.gameObject).onPointerClick += OnBtnChatInputClick;
        m_chatInput.gameObject.AddComponent<InputFieldFix>().onEndEdit += OnChatEditEnd;

        // The chat-related panel types are passed to WatchVideoHelper.SafeOpenPanel when the
        // battle HUD starts listening.
        WatchVideoHelper.SafeOpenPanel(new PanelType[] { PanelType.CHAT, PanelType.CHATTING, PanelType.FRIEND_CHAT_PANEL });

        GlobalBattleParams.singleton.NotifyEvent += OnPlayerChangeBattleParamSetting;


        UGUIClickHandler.Get(m_switch).onPointerClick += OnClickSwitch;
        UGUIClickHandler.Get(m_goodjob).onPointerClick += OnClickGoodJob;
		UGUIClickHandler.Get(m_goDropGunBtn).onPointerClick += OnClickDropGun;
		UGUIClickHandler.Get(m_PickUpGunBtn).onPointerClick += OnClickPickUpGun;
		UGUIUpDownHandler.Get(m_goSubFire).onPointerDown += OnSubFireDown;
        UGUIUpDownHandler.Get(m_goSubFire).onPointerUp += OnSubFireUp;

        UGUIClickHandler.Get(m_autoFire).onPointerClick += OnClickAutoFire;
        UGUIClickHandler.Get(m_autoFireOn).onPointerClick += OnClickAutoFire;
        UGUIClickHandler.Get(m_autoFireOff).onPointerClick += OnClickAutoFire;

        UGUIClickHandler.Get(m_BtnTaunt).onPointerClick += OnBtnTauntClick;
        UGUIClickHandler.Get(m_switchHero).onPointerClick += OnBtnSwitchHeroClick;

        UGUIClickHandler.Get(m_FightDirectionBtn).onPointerClick += OnBtnFightDirectionClick;

        // The replay controls are wired only while a fight video is playing. The children are
        // looked up by name, so m_fightVideoGo must contain btnSendMsg, btnOpenMsg and
        // btnMsgSpeed.
        if (FightVideoManager.isPlayFight)
        {
            UGUIClickHandler.Get(m_fightVideoGo.transform.Find("btnSendMsg").gameObject).onPointerClick += OnBtnFightVideoOpenSendMsgClick;
            UGUIClickHandler.Get(m_fightVideoGo.transform.Find("btnOpenMsg").gameObject).onPointerClick += OnBtnFightVideoShowMsgClick;

            UGUIClickHandler.Get(m_fightVideoGo.transform.Find("btnMsgSpeed").gameObject).onPointerClick += OnBtnFightVideoChangeSpeedClick;
        }

        // Exactly three emotion items are wired, so m_EmoItem needs at least three entries.
        // OnEmoItemClick reads the index from each item's object name.
        for (var i = 0; i < 3; i++)
        {
            UGUIClickHandler.Get(m_EmoItem[i].transform).onPointerClick += OnEmoItemClick;
        }

        // The click handler is kept in m_chSwitchView rather than only subscribed.
        m_chSwitchView = UGUIClickHandler.Get(m_goSwitchView);
        m_chSwitchView.onPointerClick += OnClickSwitchView;

        AddEventListener<BasePlayer>("player_set_state", OnPlayerSetState);

        AddEventListener<BasePlayer, BasePlayer,int,int>("player_killed", OnPlayerDie);
        AddEventListener<BasePlayer, BasePlayer, toc_fight_actor_die>("player_killed_ex", OnKillMsg);
        AddEventListener<string, Color, int>("ui_tip_info", OnTipInfo);
        AddEventListener("mainplayer_game_start_die", OnPlayerStartDie);
        AddEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        AddEventListener<BasePlayer, bool>("ui_show_aim_player_name", OnAimPlayer);
        AddEventListener("ui_cancel_aim_player_name", OnCancelAimPlayer);

        AddEventListener<int>("game_show_gunscope", onShowGunScope);
        AddEventListener<ConfigBattleUIControlPos>("ui_user_define_control_pos", OnUserSetPos);
        AddEventListener("game_battle_round_start", OnBattleRoundStart);
        AddEventListener("game_battle_over", OnBattleOver);
        AddEventListener<GameObject, GameObject, string, int>("game_obj_enter_burst_point", OnEnterBurstPoint);
        AddEventListener<GameObject, GameObject, string, int>("game_obj_stayin_burst_point", OnStayInBurstPoint);                
        AddEventListener<GameObject, GameObject, string, int>("game_obj_leave_burst_point", OnLeaveBurstPoint);
        AddEventListener<bool>("ui_show_cancle_fire_btn", OnShowUnMagnifier);

        AddEventListener<int>("ui_set_gunscope_button_status", onShowGunScope);
        AddEventListener<Vector3>("mainplayer_behit", OnPlayerBeHit);
        AddEventListener("ui_setting_open", OnCover);
        AddEventListener("ui_setting_close", OnUnCover);

        AddEventListener("ui_setting_update", OnSettingUpdate);
        AddEventListener<bool>("ui_hide_move_icon", OnForbidMove);
        AddEventListener<bool>("ui_hide_switch_icon", OnForbidSwitch);
        AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);

        AddEventListener<string>("ui_update_gunlist", OnPlayerSwitchGun);
        
        AddEventListener<int>("game_switch_camera_to_partner", OnSwitchCameraToPartner);

        AddEventListener<int , string>("sdk_speech_complete", OnSpeechHandler);

        AddEventListener<toc_fight_actor_rescued>("game_battle_rescue_someone", OnRescuePlayer);
        AddEventListener<toc_fight_survival_use_revivecoin>("player_use_revivecoin", OnPlayerUseRevivecoin);
        AddEventListener("ui_equip_update", OnUpdateRoleEquip);
        AddEventListener("mainplayer_init_done", OnMainPlayerLoaded);
        AddEventListener<BasePlayer>("player_join", OnPlayerLoaded);
        AddEventListener<bool>("mainplayer_switch_sub_weapon", ShowSubFireBtn);
        AddEventListener<bool>("ui_show_switch_view_btn", ShowSwitchViewBtn);
        AddEventListener<bool>("ui_enable_switch_view_btn", EnableSwitchBtn);

        AddEventListener<int>("ui_update_weapon_skill", OnUpdateWeaponSkill);
        AddEventListener<bool>("ui_refresh_weapon_skill", OnRefreshWeaponSkill);

        AddEventListener<bool>("ui_show_weapon_skill", ShowWeaponSkill);
        AddEventListener<int>("ui_refresh_skill", OnRefreshSkillItem);
        AddEventListener<int,string,int,long>("ui_refresh_skill_withParam", OnRefreshSkillWithParam);

        AddEventListener<bool>("ui_focus_change", OnFocusChange);

        AddEventListener("ui_hide_chage_view", OnSwitchFreeView);
        AddEventListener("ui_switch_person_view", OnSwitchPersonView);
        AddEventListener("ui_reset_watch_type", ResetWatchType);
        
        GameDispatcher.AddEventListener< float, bool>("mainplayer_reloadbullet_cd_mask",updateReloadBulletCDMask);
        m_bagItems.onItemSelected += changeBag;

        // Keyboard movement is passed through as "input_move" unless the PC chat box is open, so
        // typing does not move the player.
        AddEventListener<bool>("INPUT_KEY_MOVE", delegate (bool isMove) {
            if (isPcChatShow) return;
            GameDispatcher.Dispatch<bool>("input_move", isMove);
        });
        // Q cycles to the next weapon. It does nothing while the zombie panel shows its matrix
        // weapon-switch button, or when GetNextWeaponID returns an empty id.
        AddEventListener("INPUT_KEY_Q_DOWN", delegate {
            if (MainPlayer.singleton == null) return;
            if (isPcChatShow && MainPlayer.singleton != null) return;
            if (UIManager.IsOpen<PanelBattleZombie>() && UIManager.GetPanel<PanelBattleZombie>().isMatrixSwitchWeaponBtnShow()) return;

            string id = MainPlayer.singleton.GetNextWeaponID();
            if (!string.IsNullOrEmpty(id))
            {
                GameDispatcher.Dispatch<string>("input_switch_weapon", id);
            }
        });
        // The bool form of the space event does two things. On a press with the fight-video mask
        // open, it starts the replay and stops there. Otherwise, if the switch-view button is
        // visible, it acts as a click on it. A parameterless handler for the same event name is
        // registered next.
        AddEventListener<bool>("INPUT_KEY_SPACE_DOWN", delegate (bool isDown)
        {
            if (isDown && UIManager.IsOpen<PanelFightVideoMask>())
            {
                UIManager.GetPanel<PanelFightVideoMask>().onReplayHandle(null,null);
                return;
            }
            if (isPcChatShow) return;
            if (m_goSwitchView.activeSelf)
            {
                OnClickSwitchView(null, null);
            }
        });
        // Space stands the player up when crouching and jumps otherwise. A crouched player
        // therefore needs a second press to jump.
        AddEventListener("INPUT_KEY_SPACE_DOWN", delegate
        {
            if (isPcChatShow) return;
            if (MainPlayer.singleton == null) return;
            if (MainPlayer.singleton.status.crouch)
            {
                GameDispatcher.Dispatch("input_stand");
            }
            else
            {
                GameDispatcher.Dispatch("input_jump");
            }
        });
        AddEventListener("INPUT_KEY_SPACE_UP", delegate
        {
            if (isPcChatShow) return;
            if (MainPlayer.singleton == null) return;
            GameDispatcher.Dispatch("input_jump_end");
        });
        // Holding Shift crouches and releasing it stands, with the same main-player and isGunDam
        // guards as the squat button.
        AddEventListener<bool>("INPUT_KEY_SHIFT", delegate (bool isDown)
        {
            if (isPcChatShow) return;
            if (MainPlayer.singleton == null || MainPlayer.singleton.isGunDam) return;
            if (isDown)
            {
                GameDispatcher.Dispatch("input_crouch");
            }
            else
            {
                GameDispatcher.Dispatch("input_stand");
            }
        });

        // P toggles auto-fire only while the auto-fire button is shown, then refreshes its icon.
        AddEventListener("INPUT_KEY_P_DOWN", delegate
        {
            if (isPcChatShow) return;
            if (m_autoFire != null && m_autoFire.activeSelf == true)
            {
                GameDispatcher.Dispatch("mainplayer_switch_autofire");
                RefreshAutoFire();
            }
        });
        // This is dispatched after every listener above is registered, so any reply raised in
        // response can already be handled.
        GameDispatcher.Dispatch("ui_create_panel_battle");

        // The jet fade flags are set in opposite pairs. Fly-up fades in, while fly-end and
        // power-off both fade out.
        AddEventListener("player_fly_up", delegate { jetfadein = true; jetfadeout = false; });
        AddEventListener("player_fly_end", delegate { jetfadein = false; jetfadeout = true; });
        AddEventListener("player_fly_power_off", delegate { jetfadein = false; jetfadeout = true; });

    }

    private void OnBtnFightVideoOpenSendMsgClick(UnityEngine.GameObject target, PointerEventData eventData)
    {
        if (!UIManager.IsOpen<FightVideoSendMsg>())
        {
            UIManager.PopPanel<FightVideoSendMsg>(null, true);
        }
    }

    /// <summary>
    /// Doubling with a cap makes this a toggle. Starting at 1, a click gives 2; the next gives 4,
    /// which is over 2 and resets to 1. The new speed is shown, stored in FightVideoManager and
    /// sent to the server.
    /// </summary>
    private void OnBtnFightVideoChangeSpeedClick(GameObject target, PointerEventData eventData)
    {
        playSpeed *= 2;
        if (playSpeed > 2)
            playSpeed = 1;
        m_playSpeedText.text = "X" + playSpeed;
        FightVideoManager.PlaySpeed = playSpeed;
        NetLayer.Send(new tos_record_set_speed() { speed = FightVideoManager.PlaySpeed,by_center = FightVideoManager.ByCenter()});
    }

    /// <summary>
    /// Toggles the bullet-comment panel and swaps the button label to match its new state.
    /// </summary>
    private void OnBtnFightVideoShowMsgClick(GameObject target, PointerEventData eventData)
    {
        if (UIManager.IsOpen<FightVideoDanMu>())
        {
            UIManager.HidePanel<FightVideoDanMu>();
            m_openDanMubtnText.text = "Открой";
        }
        else
        {
            UIManager.PopPanel<FightVideoDanMu>(null, false);
            m_openDanMubtnText.text = "Прикрой";
        }
    }

    /// <summary>
    /// Three states are handled. If the view was never loaded, it is loaded asynchronously. If it
    /// is loaded but hidden, it is shown and Init is called. If it is visible, it is hidden.
    /// </summary>
    private void OnBtnFightDirectionClick(GameObject target, PointerEventData eventData)
    {
        if(m_FightDirectionPanel == null && m_FightDirectionView_loading == false)
        {
            // The loading flag stops repeated clicks from starting a second load before the
            // callback returns.
            m_FightDirectionView_loading = true;
            string preName = "UI/FightDirection/ViewFightDirection";
            ResourceManager.LoadUI(preName, delegate (GameObject go)
            {
                m_FightDirectionView_loading = false;
                // If this panel's root was destroyed while the prefab was loading, the result is
                // dropped and never parented.
                if (m_go == null) return;
                //添加到Hierarchy窗口
                m_FightDirectionPanel = go;
                m_FightDirectionPanel.name = "FightDirectionPanel";
                m_FightDirectionPanel.transform.SetParent(m_tran);
                m_FightDirectionPanel.transform.localScale = Vector3.one;
                (m_FightDirectionPanel.transform as RectTransform).anchoredPosition = new Vector2(112, 0);
                //添加组件
                m_FightDirectionPanel.AddMissingComponent<FightDirectionPanel>();

            }, false);
        }
        else if(m_FightDirectionPanel != null && m_FightDirectionPanel.activeSelf == false)
        {
            m_FightDirectionPanel.TrySetActive(true);
            m_FightDirectionPanel.GetComponent<FightDirectionPanel>().Init();
        }
        else if (m_FightDirectionPanel != null && m_FightDirectionPanel.activeSelf == true)
        {
            m_FightDirectionPanel.TrySetActive(false);
        }
    }

    /// <summary>
    /// Stores the reload click time and state for the reload cooldown mask. The mask is hidden as
    /// soon as reloading is reported over.
    /// </summary>
    private void updateReloadBulletCDMask( float clikTime, bool reloadButtle)
    {
        m_reloadButtleTime = clikTime;
        m_isReloadBullet = reloadButtle;
        if (!reloadButtle && m_ReloadBulletMask != null)
            m_ReloadBulletMask.gameObject.TrySetActive(false);
    }

    /// <summary>
    /// Runs only on the web platform. Losing focus brings the pause mask to the front unless the UI
    /// is fullscreen; regaining focus hides it.
    /// </summary>
    private void OnFocusChange(bool focus)
    {
        
        if (Driver.m_platform != EnumPlatform.web) return;
        
        if (!focus)
        {
            if (!UIManager.fullScreen)
            {
                m_tranPauseMask.SetAsLastSibling();
                m_tranPauseMask.gameObject.TrySetActive(true);                                      
            }
        }
        else
        {
            m_tranPauseMask.gameObject.TrySetActive(false);
        }
    }

    void RoundEnd()
    {
        PanelBattleSurvivalScore.TryDeleteBossHPBar();
        PanelBattleDotaScore.TryDeleteBossHPBar();
    }
 
    /// <summary>
    /// In the hide rule, the HideBehavior flag is set from the clicked button before the usual
    /// toggle runs.
    /// </summary>
    void OnClickAutoFire(GameObject target, PointerEventData eventData)
    {
        setHideRuleAutoFire(target.name);
        AutoFire();
    }

    /// <summary>
    /// Only the "hide" game rule is affected. Clicking the off-state button sets AutoFire to true,
    /// and clicking either of the other two auto-fire buttons sets it to false.
    /// </summary>
    void setHideRuleAutoFire(string targetName)
    {
        if (WorldManager.singleton.gameRule == "hide")
        {
            if (targetName == m_autoFireOff.name)
            {
                HideBehavior.AutoFire = true;
            }
            else
            {
                HideBehavior.AutoFire = false;
            }
        }
    }

    public void AutoFire()
    {
        GameDispatcher.Dispatch("mainplayer_switch_autofire");
        RefreshAutoFire();
    }

    /// <summary>
    /// The item's object name must parse as an integer, or Int32.Parse throws. A dead player's
    /// taunt panel is closed after the face is sent.
    /// </summary>
    void OnEmoItemClick(GameObject target, PointerEventData eventData)
    {
        int index = System.Int32.Parse(target.name);
        sendTauntFace(index);
        if (MainPlayer.singleton != null && MainPlayer.singleton.isAlive == false)
            OnShowPanelTaunt(false);
    }

    /// <summary>
    /// skillCD true means the taunt is ready. A send clears it, stamps lastPressTime in real time
    /// (unaffected by timeScale), and closes the emotion picker.
    /// </summary>
    void sendTauntFace(int index)
    {
        if (skillCD)
        {
            skillCD = false;
            lastPressTime = Time.realtimeSinceStartup;
            ExtendFuncHelper.TrySetActive(m_Emotions, false);
            // If the player owns the depot item whose id is configured under this key,
            // m_hideTauntFaceCDRate comes from the "hide_skill_shorten" value, or 1 if that line
            // is missing. Without the item it is 1.
            ConfigMiscLine line = ConfigManager.GetConfig<ConfigMisc>().GetLine("hide_niubi_card_number");
            int itemID = line.ValueInt;
            p_item item = ItemDataManager.GetDepotItem(itemID);
            if (item != null)
            {
                ConfigMiscLine tline = ConfigManager.GetConfig<ConfigMisc>().GetLine("hide_skill_shorten");
                m_hideTauntFaceCDRate = tline == null? 1f : float.Parse(tline.ValueStr);
            }
            else
            {
                m_hideTauntFaceCDRate = 1f;
            }
            // The taunt is sent as a skill use aimed at the watched player. The emotion index goes
            // in skill_param, and the position and target arrays are sent empty.
            NetLayer.Send(new tos_fight_use_skill()
            {
                skill_id = HideBehavior.tauntSkill.ID,
                tauntedPlayerId = ChangeTeamView.watchedPlayerPid,
                skill_param = index.ToString(),
                pos = new float[0],
                target_ids = new int[0],
                floor_pos = new float[0],
            });
        }
    }

    /// <summary>
    /// The emotion picker opens only while the taunt is ready and the picker exists.
    /// </summary>
    void OnBtnTauntClick(GameObject target, PointerEventData eventData)
    {
        if (m_Emotions != null && skillCD)
        {
            ExtendFuncHelper.TrySetActive(m_Emotions, true);
        }
    }

    /// <summary>
    /// The picker is always closed first. The taunt panel is shown only when requested and
    /// PlayerStartFind is true. Otherwise it is hidden and fristCD is set, so the next
    /// ResetTauntSkill takes effect.
    /// </summary>
    public void OnShowPanelTaunt(bool isShow)
    {
        if (m_PanelTaunt == null)
        {
            return;
        }
        ExtendFuncHelper.TrySetActive(m_Emotions, false);
        if (isShow && HideBehavior.singleton.PlayerStartFind())
        {
            ExtendFuncHelper.TrySetActive(m_PanelTaunt, true);
            ExtendFuncHelper.TrySetActive(m_Emotions, false);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_PanelTaunt, false);
            fristCD = true;
        }
    }

    /// <summary>
    /// On show, one effect is created and reused while it is alive, the player id is recorded once,
    /// and the loop sound is started. On hide, action is taken only for a recorded id. For example,
    /// after ids 5 and 7 are shown, hiding 5 destroys the effect and stops the sound while 7 stays
    /// in the list.
    /// </summary>
    public void showAlertWarning(bool isShowAlert, int playerId=0)
    {
        if (isShowAlert)
        {
            if (m_alertWarning == null || m_alertWarning.isDestroy)
                m_alertWarning = UIEffect.ShowEffect(m_tranRoomTip, "UI_yujing", 4f, new Vector2(-8, 80));
            if (!m_alerttPlayerID.Contains(playerId))
                m_alerttPlayerID.Add(playerId);
            AudioManager.PlayUISoundLoop("yujing");            
        }
        else
        {
            if (m_alerttPlayerID.Contains(playerId))
            {
                if (m_alertWarning != null && !m_alertWarning.isDestroy)
                    m_alertWarning.Destroy();
                m_alertWarning = null;
                m_alerttPlayerID.Remove(playerId);
                AudioManager.StopUISoundLoop();
            }                       
        }
    }

    /// <summary>
    /// The HUD is shown only when the loaded main player is the player currently in view.
    /// </summary>
    void OnMainPlayerLoaded()
    {
        if (MainPlayer.singleton == WorldManager.singleton.curPlayer)
            doShow();
    }

    /// <summary>
    /// Any player joining schedules a check one second later, and the HUD is shown then if the
    /// viewer's player has loaded.
    /// </summary>
    void OnPlayerLoaded(BasePlayer player)
    {
        TimerManager.SetTimeOut(1f, delegate ()
        {
            if (WorldManager.singleton.isMyViewerLoaded)
                doShow();
        });        
    }

    /// <summary>
    /// The reset acts only once per arming of fristCD. It marks the taunt not ready, fills the
    /// cooldown mask, and restarts the cooldown from now.
    /// </summary>
    public void ResetTauntSkill()
    {
        if (fristCD == false)
        {
            return;
        }
        fristCD = false;
        skillCD = false;
        m_tauntSkillMask.fillAmount = 1;
        lastPressTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// An equipment change turns heavy-knife mode off and refreshes its icon, then rebuilds the
    /// role and equipment skill buttons.
    /// </summary>
    void OnUpdateRoleEquip()
    {
        isHeavyKnifeModeOn = false;
        changeHeavyKnifeTypeIcon();
        OnUpdateRoleSkill();
        OnUpdateEquipSkill();
    }

    /// <summary>
    /// Runs only in camp 3, with a nonzero fight_role and server data present. Only the role's
    /// first skill is shown. The first child of m_SkillList is reused, or a new item is created
    /// anchored at the right middle.
    /// </summary>
    void OnUpdateRoleSkill()
    {
        int skillRoleID = Singleton<PlayerBattleModel>.Instance.fight_role;
        if (skillRoleID == 0 || MainPlayer.singleton == null || MainPlayer.singleton.serverData == null || MainPlayer.singleton.Camp != 3)
            return;
        ConfigItemRoleLine roleItem = ConfigManager.GetConfig<ConfigItemRole>().GetLine(skillRoleID);
        string[] skillIDs = roleItem != null && roleItem.Skills != null && roleItem.Skills.Length > 0 ? roleItem.Skills : null;
        if (skillIDs != null && skillIDs.Length > 0)
        {
            SkillItemRender skillItemRender = null;
            if (m_SkillList.transform.childCount > 0)
            {
                skillItemRender = m_SkillList.transform.GetChild(0).GetComponent<SkillItemRender>();
            }
            else
            {
                skillItemRender = CreateSkillItem(m_SkillList.transform, Vector2.zero, new Vector2(1, 0.5f), 1);
            }
            int skillID = int.Parse(skillIDs[0]);
            skillItemRender.SetData(ConfigManager.GetConfig<ConfigSkill>().GetLine(skillID));
            // The become-zombie flag is one-shot. It freezes the freshly set skill item and is
            // cleared at once.
            if (_round_become_zombie)
            {
                _round_become_zombie = false;
                skillItemRender.frozen = true;
            }
            // The map is keyed by skill id, so setting the same skill again replaces its render
            // instead of adding a duplicate.
            if (m_dicSkillItemRender.ContainsKey(skillID))
                m_dicSkillItemRender[skillID] = skillItemRender;
            else
                m_dicSkillItemRender.Add(skillID, skillItemRender);
        }
    }

    /// <summary>
    /// Builds a new GameObject with a SkillItemRender, places it under tran with the given anchor
    /// and index, and routes its clicks to OnSkillItemClick.
    /// </summary>
    SkillItemRender CreateSkillItem(Transform tran, Vector2 position, Vector2 anchor, int index)
    {
        SkillItemRender skillItemRender = (new GameObject("skill_item")).AddComponent<SkillItemRender>() as SkillItemRender;
        skillItemRender.SetPos(tran, position, anchor, index);
        UGUIClickHandler.Get(skillItemRender.gameObject).onPointerClick += OnSkillItemClick;
        return skillItemRender;
    }

    /// <summary>
    /// Builds a weapon skill item the same way, with the anchor fixed at the right middle and index
    /// 1, and routes its clicks to onWeaponSkillItemClick.
    /// </summary>
    WeaponSkillItemRender CreateAwakenSkillItem(Transform tran, Vector2 position)
    {
        WeaponSkillItemRender skillItemRender = (new GameObject("weapon_skill_item")).AddComponent<WeaponSkillItemRender>() as WeaponSkillItemRender;
        skillItemRender.SetPos(tran, position, new Vector2(1, 0.5f), 1);
        UGUIClickHandler.Get(skillItemRender.gameObject).onPointerClick += onWeaponSkillItemClick;
        return skillItemRender;
    }

}
