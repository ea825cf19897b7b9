/*
 * Runs the battle HUD's per-frame work and its show, hide and destroy steps. Update calls a fixed
 * chain of sub-updates each frame: FPS and ping labels, hide-rule widgets, chat expiry, bag and
 * bomb tips, touch input, reload and taunt cooldown masks, and the wifi indicator. UpdateTouch is
 * the core: it assigns one finger to the movement joystick and one to camera look, and keeps those
 * finger ids across frames until the touch ends or is cancelled. The joystick distance limits are
 * set by UpdateJoyPos after a layout change, and again by a touch that begins while
 * m_joystickMoveType is 0.2. doShow can be called again from Update once the viewer has loaded,
 * and OnDestroy removes the listeners and timers the panel holds.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class PanelBattle : BasePanel
{
    /// <summary>
    /// Hides the auto-fire button when the rule forbids it, there is no living main player, or the
    /// current weapon is a bow. Otherwise it shows the button, sets its on/off sprites and label
    /// from the "AutoFire" battle param, and then broadcasts the button's final visibility. For
    /// example, CanAutoShoot 1 on a desktop build outside the "hide" rule hides the button, while
    /// CanAutoShoot 2 shows it on any platform.
    /// </summary>
    public void RefreshAutoFire()
    {
        // Returning here also skips the dispatch at the end, so no visibility event is sent when
        // the rule line is missing.
        if (WorldManager.singleton.gameRuleLine == null)
        {
            Logger.Error("null");
            return;
        }

        // CanAutoShoot 0 always hides the button. Any value other than 2 also hides it on
        // non-mobile platforms unless the rule is "hide".
        if (WorldManager.singleton.gameRuleLine.CanAutoShoot == 0 || 
			(WorldManager.singleton.gameRuleLine.CanAutoShoot != 2 && 
			 (!Driver.isMobilePlatform && WorldManager.singleton.gameRule != "hide")) || 
			null == MainPlayer.singleton || !MainPlayer.singleton.isAlive||
			MainPlayer.singleton.curWeapon != null && MainPlayer.singleton.curWeapon.isBow)
        {
            ExtendFuncHelper.TrySetActive(m_autoFire.gameObject, false);
        }
        else
        {
            // Stays empty on non-PC platforms, so mobile labels carry no key hint.
            string keyTip = "";
            if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
            {
                // The key hint is added only when IsPcKeyAutoDefine accepts the P-down binding and
                // its setting line exists.
                if (GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_P_DOWN"))
                {
                    var pKSLine = ConfigManager.GetConfig<ConfigBattlePcKeySetting>().GetLine("INPUT_KEY_P_DOWN");
                    if (null != pKSLine)
                    {
                        keyTip = "<color='#8DEEEE'>[" + GlobalBattleParams.singleton.PcKeyToText(pKSLine.Value) + "]</color>";
                    }
                }
            }
            ExtendFuncHelper.TrySetActive(m_autoFire.gameObject, true);
            // On iOS under the "hide" rule, this overrides the activation made just above.
            if (Driver.m_platform == EnumPlatform.ios && WorldManager.singleton.gameRule == "hide")
            {
                ExtendFuncHelper.TrySetActive(m_autoFire.gameObject, false);
            }

            // The param is read as a flag: values below 0.1, such as 0, mean off, and values such
            // as 1 mean on.
            if (GlobalBattleParams.singleton.GetBattleParam("AutoFire") < 0.1f)
            {
                ExtendFuncHelper.TrySetActive(m_autoFireOff.gameObject, true);
                ExtendFuncHelper.TrySetActive(m_autoFireOn.gameObject, false);
                // HideBehavior.AutoFire is kept in step with the toggle only under the "hide"
                // rule.
                if (WorldManager.singleton.gameRule == "hide") HideBehavior.AutoFire = false;
                // CanAutoShoot 1 selects the first wording and every other value selects the
                // second; the key hint is appended to either.
                m_autoFireTip.text = WorldManager.singleton.gameRuleLine.CanAutoShoot == 1 ? "Неавто-огонь" + keyTip : "Бой вручную" + keyTip;
            }
            else
            {
                if (WorldManager.singleton.gameRule == "hide") HideBehavior.AutoFire = true;
                ExtendFuncHelper.TrySetActive(m_autoFireOff.gameObject, false);
                ExtendFuncHelper.TrySetActive(m_autoFireOn.gameObject, true);
                m_autoFireTip.text = WorldManager.singleton.gameRuleLine.CanAutoShoot == 1 ? "Авто-огонь" + keyTip : "Автобой" + keyTip;
            }
        }
		// Sends the button's final active state, including false from the hidden branch, so the
		// player side knows whether auto-fire is available.
		GameDispatcher.Dispatch<bool>("mainplayer_set_is_can_autofire", m_autoFire.activeSelf);
    }

    /// <summary>
    /// Unsubscribes the player-load handlers, enables the canvas and refreshes settings, equipment
    /// and weapon skills before it replays the battle state.
    /// </summary>
    private void doShow()
    {
        GameDispatcher.RemoveEventListener<BasePlayer>("player_join", OnPlayerLoaded);
        GameDispatcher.RemoveEventListener("mainplayer_init_done", OnMainPlayerLoaded);

        m_canvas.enabled = true;

        // Captured before the refresh calls; its state and round values decide whether the start
        // effect plays below.
        var battleState = Singleton<PlayerBattleModel>.Instance.battle_state;
        autoSetupViewMode(false);

        OnSettingUpdate();
        OnUpdateRoleEquip();
        OnUpdateWeaponSkill(m_awakenWeaponId);

        // The stored battle state is replayed only if battle_info has been filled at least once.
        if (Singleton<PlayerBattleModel>.Instance.battle_info.is_set_once)
        {
            OnUpdateBattleState(Singleton<PlayerBattleModel>.Instance.battle_state,true);
        }

        // The start effect and sound play only in round 1 of states 1 or 2, and only when no live
        // start effect exists. This keeps a repeat doShow from stacking a second copy.
        if (battleState.state == 1 || battleState.state == 2)
        {
            if (battleState.round == 1)
            {
                if (m_startBattleEffect == null || m_startBattleEffect.isDestroy)
                {
                    PlayStateEffect("UI_zhandoukaishi");
                    AudioManager.PlayFightUISound("battleStart");
                }
            }
        }

        if(Singleton<PlayerBattleModel>.Instance.hasBlockVotePanel) Singleton<PlayerBattleModel>.Instance.ShowKickOutVotePanel();
    }

    /// <summary>
    /// Does nothing while turn mode is open. Only the start effect's handle is kept, so doShow can
    /// tell whether that effect is still alive.
    /// </summary>
    public void PlayStateEffect(string name)
    {
        if (WorldManager.singleton.isFightInTurnModeOpen) return;

        if (name == "UI_zhandoukaishi")
        {
            m_startBattleEffect = UIEffect.ShowEffect(m_tranRoomTip, name, 2, true, false);
        }
        else
        {
            UIEffect.ShowEffect(m_tranRoomTip, name, 2, true, false);
        }
    }

    /// <summary>
    /// Resets the king-of-gun step and the audio queue and stops speech. The partner camera panel
    /// is only deactivated here; OnDestroy is the step that destroys it.
    /// </summary>
    public override void OnHide()
    {
        _team_king_of_gun_step = 0;
        _current_audio = 0;
        _audio_play_list.Clear();
        NetChatData.stopSpeech();

        if (m_partnerCameraControllPanel != null)
        {
            m_partnerCameraControllPanel.gameObject.SetActive(false);
        }
    }

    public override void OnBack()
    {
    }

    /// <summary>
    /// Clears cached aim, chat and skill-render collections and stops timers and screen effects. It
    /// also unsubscribes every event handler added elsewhere.
    /// </summary>
    public override void OnDestroy()
    {
        AutoAim.Clear();
        m_chatDataList.Clear();
        m_crossHairs = null;

        // Removing the handler stops the global params singleton from holding a reference to this
        // panel after it is destroyed.
        GlobalBattleParams.singleton.NotifyEvent -= OnPlayerChangeBattleParamSetting;

        _team_king_of_gun_step = 0;
        _current_audio = 0;
        _audio_play_list.Clear();

        m_dicSkillItemRender.Clear();
        m_skillGo2SkillRender.Clear();
        m_skillGos.Clear();
        m_skillItemPoolList.Clear();
        m_skillIdList.Clear();
        m_posSkillItemRenders.Clear();

        // An id of -1 or below means no timeout is pending.
        if (m_timerID > -1)
        {
            TimerManager.RemoveTimeOut(m_timerID);
        }

        NetChatData.stopSpeech();

        if (ScreenEffectManager.singleton != null)
        {
            ScreenEffectManager.singleton.Release();
        }

        if (m_partnerCameraControllPanel != null)
        {
            UnityEngine.Object.Destroy(m_partnerCameraControllPanel.gameObject);
            m_partnerCameraControllPanel = null;
        }

        GameDispatcher.RemoveEventListener<float>("UI_BATTLEPARAM_SETTING_CROSS_TYPE", changeCrossType);
        GameDispatcher.RemoveEventListener<float>("UI_BATTLEPARAM_SETTING_JOYSTICK_TYPE",changeJoystick);
        GameDispatcher.RemoveEventListener<float>("UI_BATTLEPARAM_SETTING_JOYSTICK_MOVE_TYPE", changeJoystickMove);
        GameDispatcher.RemoveEventListener<bool>("ui_setcrosshairvisible", SetCrossHairVisible);
        GameDispatcher.RemoveEventListener<float>("UI_BATTLEPARAM_SETTING_HEAVY_KNIFE_TYPE",changeHeavyKnifeMode);

        GameDispatcher.RemoveEventListener<BasePlayer>("player_spy_button_update", ShowSpyBtn);
    }

    /// <summary>
    /// Colors a ping value red when it is negative or above 200, and white otherwise; for example,
    /// 250 gives red and 80 gives white.
    /// </summary>
    static string _PingTxt(int val)
    {
        var col = val < 0 || val > 200 ? "#FF0000" : "#FFFFFF";
        return string.Format("<color='{0}'>{1}</color>", col, val);
    }

    /// <summary>
    /// Adds up frame time and rebuilds the label about once per second. Resetting m_fTick to 0
    /// drops any overshoot past one second, and the text is built only while m_goFps is active.
    /// </summary>
    void UpdateFps()
    {
        m_fTick += Time.deltaTime;
        if (m_fTick >= 1)
        {
            m_fTick = 0;
            if (m_goFps.activeSelf)
            {
                int fps = Driver.LastFps;
                // An FPS below 25 is shown in red; each of the three ping values is colored
                // separately by _PingTxt.
                var col = fps < 25 ? "#FF0000" : "#FFFFFF";
                m_txtFps.text = string.Format("<color='{1}'>FPS:{0}</color>  Ping:{2}/{3}/{4}",fps, col, _PingTxt(NetLayer.PingTime), _PingTxt(NetLayer.PingOutTime), _PingTxt(NetLayer.PingServerTime));
            }
        }
    }
    /// <summary>
    /// Under the "hide" tag, shows or hides the aim, joystick background and good-job widgets. It
    /// picks a branch by whether the view is the main player (selected id equal to the player's own
    /// id, or 0) or another watched player.
    /// </summary>
    void UpdateRuleHide()
    {
        if (null != MainPlayer.singleton)
        {
            if (WorldManager.singleton.CheckGameTags("hide"))
            {
                if (MainPlayer.singleton.PlayerId == m_iSelectedPlayerID || m_iSelectedPlayerID == 0)
                {
                    ExtendFuncHelper.TrySetActive(m_goodjob.gameObject, false);
                    // In hide view or while the roller is shown, aim is hidden. The joystick
                    // background stays visible only during a running free view in joystick mode
                    // 0.1.
                    if (MainPlayer.singleton.IsHideView || m_rollershow)
                    {
                        ExtendFuncHelper.TrySetActive(m_goAim, false);
                        if (FreeViewPlayer.singleton == null || !FreeViewPlayer.singleton.isRuning)
                        {
                            ExtendFuncHelper.TrySetActive(m_goJoyback, false);
                        }
                        else
                        {
                            ExtendFuncHelper.TrySetActive(m_goJoyback, isShowUIExcPC && (m_joystickMoveType == 0.1f));
                        }
		            }
		            else
		            {
                        ExtendFuncHelper.TrySetActive(m_goAim, isShowUIExcPC);
                        // Outside hide view, the joystick background shows only in mode 0.1 and
                        // only when isShowUIExcPC is true.
                        ExtendFuncHelper.TrySetActive(m_goJoyback, isShowUIExcPC && (m_joystickMoveType == 0.1f));
                    }
                }
                else
                {
                    // A seeker watching another player first gets the good-job button enabled; the
                    // watched player's camp can override that below.
                    if (WorldManager.singleton.CheckGameTags("hide") && MainPlayer.singleton.Camp == (int)ConfigHideCampType.SEEK)
                    {
                        ExtendFuncHelper.TrySetActive(m_goodjob.gameObject, true);
                        if (MainPlayer.singleton.IsHideView)
                        {
                            ExtendFuncHelper.TrySetActive(m_goAim, false);
                            if (FreeViewPlayer.singleton == null || !FreeViewPlayer.singleton.isRuning)
                            {
                                ExtendFuncHelper.TrySetActive(m_goJoyback, false);
                            }
                            else
                            {
                                ExtendFuncHelper.TrySetActive(m_goJoyback, isShowUIExcPC && (m_joystickMoveType == 0.1f));
                            }
                        }
                        else
                        {
                            ExtendFuncHelper.TrySetActive(m_goAim, isShowUIExcPC);
                            ExtendFuncHelper.TrySetActive(m_goJoyback, isShowUIExcPC);
                        }
                        
                    }

                    // The watched player's camp decides last: a non-seeker hides the good-job
                    // button, and a seeker shows it only if PlayerStartFind returns true.
                    var player = WorldManager.singleton.GetPlayerById(m_iSelectedPlayerID);

                    if (null != player)
                    {
		                if (WorldManager.singleton.CheckGameTags("hide") && player.serverData.camp != (int)ConfigHideCampType.SEEK)
			                ExtendFuncHelper.TrySetActive(m_goodjob.gameObject, false);
		                else
			                ExtendFuncHelper.TrySetActive(m_goodjob.gameObject, HideBehavior.singleton.PlayerStartFind());
                    }
                }
            }
        }
    }
    /// <summary>
    /// Removes at most one chat entry older than 10 seconds per frame and rebuilds the grid's data
    /// array. Returning right after RemoveAt avoids skipping the element that moves into index i;
    /// with two expired entries, the second one goes on the next frame.
    /// </summary>
    void UpdateChatData()
    {
        for (int i = 0; i < m_chatDataList.Count; i++)
        {
            if (Time.realtimeSinceStartup - m_chatDataList[i].m_startTime >= 10)
            {
                m_chatDataList.RemoveAt(i);
                m_dataGridChat.Data = m_chatDataList.ToArray();
                return;
            }
        }
    }
    /// <summary>
    /// Can only hide the bag and bag view, never show them. Each of the three checks below hides
    /// both widgets on its own.
    /// </summary>
    void UpdateBagView()
    {
        if (m_bag == null || m_bagview == null) return;
        if (WorldManager.singleton.isViewBattleModel || WorldManager.singleton.isSuperHero)
        {
            ExtendFuncHelper.TrySetActive(m_bag.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_bagview, false);
        }

        if (MainPlayer.singleton != null && !MainPlayer.singleton.alive)
        {
            ExtendFuncHelper.TrySetActive(m_bag.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_bagview, false);
        }

        // Once a bag item has been selected, the open bag closes.
        if (m_bag.gameObject.activeSelf && Singleton<PlayerBattleModel>.Instance.bag_selected)
        {
            ExtendFuncHelper.TrySetActive(m_bag.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_bagview, false);
        }
    }
    /// <summary>
    /// In explode or spy mode, the tip is shown with its second flag true for a main player who
    /// holds the bomb, and with it false while spectating the bomb holder. In any other case, and
    /// in any other mode, it is hidden.
    /// </summary>
    void UpdateBombTip()
    {
        if (WorldManager.singleton.isExplodeModeOpen || WorldManager.singleton.isSpyModeOpen)
        {
            if (MainPlayer.singleton != null && MainPlayer.singleton.isBombHolder)
            {
                ShowHoldBombTipSprite(true, true);
            }
            else if (WorldManager.singleton.isViewBattleModel && ChangeTeamView.watchedPlayerID == Singleton<PlayerBattleModel>.Instance.bombHolder)
            {
                ShowHoldBombTipSprite(true, false);
            }
            else
                    {
                ShowHoldBombTipSprite(false, false);
                    }
                }
        else
                {
            ShowHoldBombTipSprite(false, false);
        }
    }
    /// <summary>
    /// Routes each touch either to the movement joystick or to camera look. It needs a UI camera,
    /// an EventSystem, and either a main player controller or a running free view.
    /// </summary>
    void UpdateTouch()
    {
        if (m_bCover) return;
        if (null == UIManager.m_uiCamera) return;
		if (null == EventSystem.current) return;
		bool haveMainPlayer = MainPlayer.singleton != null && MainPlayer.singleton.mainplayerController != null;
		bool isInFreeView = FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning;

		if (!haveMainPlayer && !isInFreeView)
			return;

        var myTouchArray = GetTouchs();
        if (null == myTouchArray)
        {
            return;
        }
        // Any touch counts as player activity for the main player.
        if (myTouchArray.Length > 0 && haveMainPlayer)
            MainPlayer.singleton.SetLastAction (ActionType.TOUCH);

        for (int i = 0; i < myTouchArray.Length; ++i)
        {
            MyTouch touch = myTouchArray[i];
		    Vector2 touchPos = new Vector2(touch.position.x, touch.position.y);
		    Vector2 loaclPos;
            // loaclPos is the touch in the panel's local space and is used for aim and joystick
            // placement. joyPos, below, is in the stick parent's space and feeds SetJoyPos.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parentRectTransform, touchPos, UIManager.m_uiCamera, out loaclPos);

		    RectTransform joyRt = null;
		    // Mode 0.1 uses the fixed stick object; the other mode uses the "Joystick" child of
		    // the cloned background.
		    if(m_joystickMoveType == 0.1f)
                joyRt = m_goJoystick.GetComponent<RectTransform>();
            else
                joyRt = m_cloneJoybackGo.transform.Find("Joystick").GetComponent<RectTransform>();

            Vector2 joyPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(joyRt.transform.parent as RectTransform, touchPos, UIManager.m_uiCamera, out joyPos);

		    if (touch.phase == TouchPhase.Began)
            {
			    // In mode 0.2, a new touch moves the cloned background to the finger and
			    // recalculates the travel limits. For example, a sizeDelta.x of 200 gives a max
			    // distance of 100, or 130 with the new shoot UI; for 130, the squared limit is
			    // 16900 and the slow-zone square is 91² = 8281.
			    if (m_joystickMoveType == 0.2f)
                {
                    var joyBackRT = m_cloneJoybackRt;
                    var sizeDate = joyBackRT.sizeDelta;
                    joyBackRT.anchoredPosition = loaclPos;
                    ExtendFuncHelper.TrySetActive(m_cloneJoybackGo, false);
                    ExtendFuncHelper.TrySetActive(m_goJoyback, false);
			        if (isNewShootUI)
                        m_fMaxJoyDis = sizeDate.x * 0.5f * 1.3f;
			        else
                        m_fMaxJoyDis = sizeDate.x * 0.5f;
			        m_fMaxJoyDisPow = Mathf.Pow(m_fMaxJoyDis, 2);
			        m_fSlowJoyDisPow = Mathf.Pow(m_fMaxJoyDis * 0.7f, 2);
			        m_kOrigStickPos = joyRt.anchoredPosition;
                }

                // A new touch takes a role only when no UI object is selected, or the selected one
                // is one of the listed buttons, so presses on other controls do not steer.
                GameObject go = EventSystem.current.currentSelectedGameObject;
			    if (null == go || 
				    go == m_goGrenade || 
				    go == m_goFlashBomb || 
				    go == m_goSubFire || 
				    go == m_PickUpGunBtn) 
                {
				    if (IsInJoyArea(touchPos))
                    {
					    // Only the first finger in the joystick area is tracked; later fingers
					    // there are ignored until it is released.
					    if (!m_bJoyTouch)
                        {
						    m_iJoyFingerId = touch.fingerId;
						    m_bJoyTouch = true;
					    }
				    } 
                    else if ((isInFreeView || (haveMainPlayer && !MainPlayer.singleton.ForbidLookAround)) && m_iAimFingerId < 0) //不在摇杆区域
                    {
					    // Only one aim finger at a time; m_iAimFingerId stays at -1 until a touch
					    // outside the joystick claims it.
					    m_iAimFingerId = touch.fingerId;
					    m_touchRotationSmooth.TouchBegan(touch.position);
						m_touchRotationRough.TouchBegan ();

					    // When the "Fire" param is 0, the player is not a seeker and nothing is
					    // selected, the aim marker moves to the touch point. The move goes through
					    // a 0.001-second timeout instead of happening at once. loaclPos is
					    // declared inside the loop, so each closure keeps its own touch position.
					    if (GlobalBattleParams.singleton.GetBattleParam("Fire") == 0 &&
						    null != MainPlayer.singleton &&
						    MainPlayer.singleton.Camp != (int)ConfigHideCampType.SEEK &&
						    null == go)
                        {
						    float fDelayTime = 0.001f;
						    TimerManager.SetTimeOut (fDelayTime, ()=>{
						        m_rtAim.anchoredPosition = loaclPos;
						    });
					    }
				    }
			    }
            }
            else if (touch.phase == TouchPhase.Moved)
            {
			    if (touch.fingerId == m_iJoyFingerId)
                { //是摇杆
                    // Each move event schedules a timer that moves the background to this frame's
                    // touch point 1.5 seconds later, so the background trails the finger.
                    if (m_joystickMoveType == 0.2f)  //虚拟摇杆移动模式
                    {
                        float time = 1.5f;
                        TimerManager.SetTimeOut(time, () =>
                        {
                            m_cloneJoybackRt.anchoredPosition = loaclPos;
                        });
                    }

				    SetJoyPos(joyPos);
				    GameDispatcher.Dispatch<bool>("input_move", true);
			    }
                else if (touch.fingerId == m_iAimFingerId && (isInFreeView || (haveMainPlayer && !MainPlayer.singleton.ForbidLookAround))) 
                {//是大拇指
                    // The smooth tracker scales its output by m_fAimSensity; the rough one applies
                    // no scale. Both feed pitch and yaw into the free-view controller or the main
                    // player's controller.
                    if (!m_useRotationRough)
                    {
                        float fAccScale = 0;


                        m_touchRotationSmooth.TouchMove(touch, m_fAimSensity * (1 + fAccScale));
                        if (!isInFreeView)
                        {
                            MainPlayer.singleton.mainplayerController.TouchLookRotate(m_touchRotationSmooth.PitchAdd, m_touchRotationSmooth.YawAdd);

                        }
                        else
                        {
                            FreeViewPlayer.singleton.playerController.TouchLookRotate(m_touchRotationSmooth.PitchAdd, m_touchRotationSmooth.YawAdd);
                        }
                    }
                    else
                    {
                        m_touchRotationRough.TouchMove(touch);
                        if (!isInFreeView)
                        {
                            MainPlayer.singleton.mainplayerController.TouchLookRotate(m_touchRotationRough.PitchAdd, m_touchRotationRough.YawAdd);
                        }
                        else
                        {
                            FreeViewPlayer.singleton.playerController.TouchLookRotate(m_touchRotationRough.PitchAdd, m_touchRotationRough.YawAdd);
                        }
                    }

                    // During a drag, the aim marker follows the finger only outside the joystick
                    // area and inside the shoot area, with "Fire" at 0 and a non-seeker main
                    // player.
                    if (!IsInJoyArea(touchPos) && IsInShootArea(loaclPos) && GlobalBattleParams.singleton.GetBattleParam("Fire") == 0 && haveMainPlayer && MainPlayer.singleton.Camp != (int)ConfigHideCampType.SEEK)
                    {
                        m_rtAim.anchoredPosition = loaclPos;
                    }
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
			    // The Ended and Canceled phases release the fingers.
			    if (touch.fingerId == m_iJoyFingerId)
                {
				    // Releasing the joystick finger sends the stick a release, stops movement, and
				    // frees the slot by setting the id back to -1.
				    SetJoyPos(joyPos, true);
				    GameDispatcher.Dispatch<bool>("input_move", false);
				    m_bJoyTouch = false;
				    m_iJoyFingerId = -1;
			    }
                else if (touch.fingerId == m_iAimFingerId)
                {
				    // Frees the aim slot so the next touch outside the joystick can claim look
				    // control.
				    m_iAimFingerId = -1;
					m_touchRotationRough.TouchEnd ();
                }
            }
        }

    }
    /// <summary>
    /// Shows the UDP ping, converted from seconds to milliseconds, while the main player is alive,
    /// and NetLayer.PingTime otherwise. For example, 0.12 seconds gives 120 ms, which shows the
    /// middle icon in green.
    /// </summary>
    void UpdateWifi()
    {
        int time = (int)(Singleton<UDPping>.Instance.ping * 1000);
        if (MainPlayer.singleton == null || !MainPlayer.singleton.alive)
        {
            time = NetLayer.PingTime;
        }
        // The color is reset to green every frame, so the text leaves red once the ping drops
        // again.
        m_wifiText.color = new Color(86.0f / 255, 235.0f / 255, 9.0f / 255);
        m_wifiText.text = string.Format("{0}ms", time);
        // 50 ms or less uses wifi3, 51 to 150 ms uses wifi2, and anything higher uses wifi1 with
        // red text.
        if (time <= 50)
            ExtendFuncHelper.SetSprite(m_wifiIcon, ResourceManager.LoadSprite("BattleNew", "wifi3"));
        else if (time <= 150)
            ExtendFuncHelper.SetSprite(m_wifiIcon, ResourceManager.LoadSprite("BattleNew", "wifi2"));
        else
        {
            ExtendFuncHelper.SetSprite(m_wifiIcon, ResourceManager.LoadSprite("BattleNew", "wifi1"));
            m_wifiText.color = new Color(1, 0, 0);
        }
    }
    /// <summary>
    /// Runs every sub-update once per frame; the taunt and emote timers run only under the "hide"
    /// tag.
    /// </summary>
    public override void Update()
    {
        UpdateFps();
        if (isShowUIExcPC) UpdateReLoadBulletMask();
        UpdateBagView();
        UpdateRuleHide();
        UpdateChatData();
        UpdateKillInfo();
        UpdateBombTip();
        UpdateBeHit();
        UpdateTouch();
        BowCrossDeal();
        UpdateJetPack();
        UpdateWifi();
        
        if (WorldManager.singleton.CheckGameTags("hide"))
        {
            UpdateTauntSKill();
            UpdateShowEmo();
        }

        // Battle info refreshes about every 1.5 seconds instead of every frame; resetting to 0
        // drops the overshoot.
        m_tick += Time.deltaTime;
        if (m_tick > 1.5f)
        {
            m_tick = 0;
            OnBattleInfoUpdate();
        }


        // In super-hero mode, the switch-hero button shows only inside the player's own born area.
        // The red overlay is fully opaque inside the enemy born area and fully transparent outside
        // it.
        if (WorldManager.singleton.isSuperHero && MainPlayer.singleton != null)
        {
            ExtendFuncHelper.TrySetActive(m_switchHero, SuperHeroBehavior.InBornArea(MainPlayer.singleton.position));
            if (SuperHeroBehavior.InEnemyBornArea(MainPlayer.singleton.position)) //进入红色区域
            {
                Color col = m_redObj.m_imgRed.color;
                m_redObj.m_fTime = 99;
                col.a = 1;
                m_redObj.m_imgRed.color = col;
            }
            else
            { //离开红色区域
                Color col = m_redObj.m_imgRed.color;
                m_redObj.m_fTime = 0;
                col.a = 0;
                m_redObj.m_imgRed.color = col;
            }
        }
        // Checks once a second whether the viewer has loaded; the first time it has, the flag is
        // cleared and doShow runs once.
        if (m_bCheckMyViewerLoaded)
        {
            m_fCheckMyViewerTick += Time.deltaTime;
            if (m_fCheckMyViewerTick > 1)
            {
                m_fCheckMyViewerTick = 0;
                if (WorldManager.singleton.isMyViewerLoaded)
                {
                    m_bCheckMyViewerLoaded = false;
                    doShow();
                }
            }
        }
        if (ScreenEffectManager.singleton != null)
        {
            ScreenEffectManager.singleton.Update();
        }
    }

    /// <summary>
    /// In the editor, touches come from m_panelTouch. On a device, arrays of MyTouch are cached by
    /// touch count and refilled each frame instead of being reallocated. For example, the first
    /// frame with 2 fingers creates and stores a 2-slot array, and later 2-finger frames reuse it.
    /// </summary>
    private MyTouch[] GetTouchs()
    {
        if (Application.isEditor)
        {
            return m_panelTouch.GetTouchs();
        }
        else
        {
            MyTouch[] myTouchs = null;
            int count = Input.touchCount;
            m_mapMyTouch.TryGetValue(count, out myTouchs);
            if (null == myTouchs)
            {
                myTouchs = new MyTouch[count];
                m_mapMyTouch.Add(count, myTouchs);

                for (int i = 0; i < count; i++)
                {
                    myTouchs[i] = new MyTouch();
                }
            }
            for (int i = 0; i < myTouchs.Length; i++)
            {
                myTouchs[i].SetTouch(Input.GetTouch(i));
            }
            return myTouchs;
        }
    }

    /// <summary>
    /// Hides the emote once showTime seconds have passed since showStartTime, then stops checking
    /// until showCD is set again.
    /// </summary>
    void UpdateShowEmo()
    {
        if (!showCD)
            return;

        if (Time.realtimeSinceStartup- showStartTime >= showTime)
        {
            showCD = false;
            ExtendFuncHelper.TrySetActive(m_showEmo, false);
        }
    }

    /// <summary>
    /// While the taunt cooldown runs, the mask goes from full to empty. With a CD of 10, a rate of
    /// 1 and 4 seconds elapsed, fillAmount is 1 − 4/10 = 0.6. When time is up, skillCD becomes true
    /// and later frames return at once.
    /// </summary>
    void UpdateTauntSKill()
    {
        if (skillCD)
            return;

        if (HideBehavior.tauntSkill == null) return;
        var curTime = Time.realtimeSinceStartup;
        var deltaCD = curTime - lastPressTime;
        if (deltaCD >= HideBehavior.tauntSkill.CD * m_hideTauntFaceCDRate * 1)
        {
            skillCD = true;
            m_tauntSkillMask.fillAmount = 0;
            return;
        }
        m_tauntSkillMask.fillAmount = 1 - ( deltaCD / ( m_hideTauntFaceCDRate * HideBehavior.tauntSkill.CD * 1f));
    }

    /// <summary>
    /// With no weapon or weapon config, resets and hides the reload mask. Otherwise it counts down
    /// only while m_isReloadBullet is set.
    /// </summary>
    void UpdateReLoadBulletMask()
    {
        if (null == MainPlayer.singleton || null == MainPlayer.singleton.curWeapon || MainPlayer.singleton.curWeapon.weaponConfigLine == null)
        {
            m_isReloadBullet = false;
            m_ReloadBulletMask.fillAmount = 1;
            m_ReloadBulletCdText.text = "";
            ExtendFuncHelper.TrySetActive(m_ReloadBulletMask.gameObject, false);
            return;
        }

        if (m_isReloadBullet == false)
            return;

        float curTime = Time.realtimeSinceStartup;
        float deltaCD = curTime - m_reloadButtleTime;
        float cd = MainPlayer.singleton.curWeapon.ReloadTime * 1f;
        if (deltaCD >= cd)
        {
            m_isReloadBullet = false;
            m_ReloadBulletMask.fillAmount = 1;
            m_ReloadBulletCdText.text = "";
            ExtendFuncHelper.TrySetActive(m_ReloadBulletMask.gameObject, false);
            return;
        }
        // With a ReloadTime of 2 and 0.5 seconds elapsed, the text shows "1.5s" and the fill is 1
        // − 0.5/2 = 0.75.
        m_ReloadBulletCdText.text = Convert.ToSingle(cd - deltaCD * 1f).ToString("0.0") + "s";
        ExtendFuncHelper.TrySetActive(m_ReloadBulletMask.gameObject, true);
        m_ReloadBulletMask.fillAmount = 1 - (deltaCD / cd);
    }

    /// <summary>
    /// Colors the crosshair when it points at a player. In big-head or dota mode, or with a heal
    /// weapon, a role-subtype target whose actor_type is 0 gets special handling while the sight
    /// crosshair is inactive. An enemy turns the normal crosshair red, and an ally swaps it for the
    /// green crosshair. Every other case colors the four arms red for enemies and green otherwise.
    /// </summary>
    void OnAimPlayer(BasePlayer player, bool bEnemy)
    {
        if (null == m_crossHairsColor)
            return;

        if ( WorldManager.singleton.isBigHeadModeOpen || WorldManager.singleton.isDotaModeOpen ||
            ( null != MainPlayer.singleton && null != MainPlayer.singleton.curWeapon && MainPlayer.singleton.curWeapon.IsHeal ))
        {
            if ( !m_sightCrossHair.activeSelf &&
                null != player.configData &&
                player.configData.SubType == GameConst.ROLE_SUBTYPE_ROLE && 
                null != player.serverData &&
                player.serverData.actor_type == 0)
            {
                if (bEnemy)
                {
                    if (m_greenCrossHair.enabled)
                    {
                        SetCrossHairVisible(true);
                        m_greenCrossHair.enabled = false;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        m_crossHairsColor[i].color = Color.red;
                    }
                    // The circle image is recolored only for crosshair type 0.3.
                    if (m_crossType == 0.3f)
                    {
                        m_CircleImg.color = Color.red;
                    }
                }
                else
                {
                    SetCrossHairVisible(false);
                    m_greenCrossHair.enabled = true;
                }
                return;
            }
        }

        for (int i = 0; i < 4; i++)
        {
            m_crossHairsColor[i].color = bEnemy ? Color.red : Color.green;
        }
        if (m_crossType == 0.3f)
        {
            m_CircleImg.color = bEnemy ? Color.red : Color.green;
        }
    }
    /// <summary>
    /// Returns the crosshair to its resting state: it restores the normal crosshair if the green
    /// one is showing, otherwise it turns the arms green, and then it turns the circle green.
    /// </summary>
    void OnCancelAimPlayer()
    {
        if (null == m_crossHairsColor)
            return;
        if(m_greenCrossHair.enabled)
        {
            m_greenCrossHair.enabled = false;
            SetCrossHairVisible(true);
        }
        else if (m_crossHairsColor[0].color != Color.green)
        {
            for (int i = 0; i < 4; i++)
            {
                m_crossHairsColor[i].color = Color.green;
            }
        }
        if(m_CircleImg.color != Color.green)
        {
            m_CircleImg.color = Color.green;
        }
    }

    /// <summary>
    /// Reacts only to "Jump". A value of 0 shows the left jump button, and adds SquatAndJump if
    /// missing, but only when the view mode has the action bit. Any other value hides the button.
    /// </summary>
    void OnPlayerChangeBattleParamSetting(string paramName,float newValue)
    {
        if (paramName == "Jump")
        {
            if ((int)newValue == 0)
            {
                if ((m_mode & BattleViewMode.MODE_ACTION) == 0)
                    return;
                ExtendFuncHelper.TrySetActive(m_goLeftJump, isShowUIExcPC);
                ExtendFuncHelper.AddMissingComponent<SquatAndJump>(m_goLeftJump);            
            }
            else
            {
                ExtendFuncHelper.TrySetActive(m_goLeftJump, false);
            }
        }
    }

    /// <summary>
    /// Applies the saved layout first, because UpdateJoyPos and UpdateShooterPos read the positions
    /// it sets.
    /// </summary>
    void OnUserSetPos(ConfigBattleUIControlPos userSetPos)
    {
        UpdateUserSetUIPos(userSetPos);
        UpdateJoyPos();
        UpdateShooterPos();
    }

    /// <summary>
    /// For each default control entry whose key resolves to a child under m_go, the control is
    /// registered as draggable. It is then placed from the user's line if one exists, or from the
    /// default otherwise.
    /// </summary>
    void UpdateUserSetUIPos(ConfigBattleUIControlPos controlsUserSetPos)
    {
        foreach (var line in m_defaultControlPosInfo.m_dataArr)
        {
            var itemTran = m_go.transform.Find(line.key);
            if (itemTran != null)
            {
                var item = itemTran.gameObject;
                PanelUserDefine.AddCanDragElements(line.key, item);
                var userLine = controlsUserSetPos.GetLine(line.key);
                if (item != null)
                {
                    if (userLine != null)
                    {
                        SetUIControlPos(item, userLine);
                        if (userLine.key == "SwitchGun")
                        {
                            // The skill list moves to the switch-gun button only when the user's
                            // anchors differ from the default ones.
                            if (userLine.anchorX != line.anchorX || userLine.anchorY != line.anchorY)
                            {
                                m_SkillList.GetComponent<RectTransform>().anchoredPosition = item.GetComponent<RectTransform>().anchoredPosition;
                            }
                        }
                        if (userLine.key == "SmallMap")
                        {
                            // Without a radar panel, the position goes into PanelBattleRadar.pos
                            // instead.
                            if (m_panelBattleRadar != null)
                            {
                                m_panelBattleRadar.SetMapPosition(item.GetComponent<RectTransform>().anchoredPosition);
                            }
                            else
                            {
                                PanelBattleRadar.pos = item.GetComponent<RectTransform>().anchoredPosition;
                            }
                        }
                        if (userLine.key == "WeaponSkillA")
                        {
                            // Weapon skill buttons A and B map to slots 0 and 1, with positions
                            // taken relative to m_weaponSkillTran.
                            Vector2 skillPosA = UIHelper.GetRelativeRectPos(item, m_weaponSkillTran.GetComponent<RectTransform>());
                            onUserDefineSkillItemPos(0, skillPosA);
                        }
                        if (userLine.key == "WeaponSkillB")
                        {
                            Vector2 skillPosB = UIHelper.GetRelativeRectPos(item, m_weaponSkillTran.GetComponent<RectTransform>());
                            onUserDefineSkillItemPos(1, skillPosB);
                        }
                    }
                    else
                    {
                        SetUIControlPos(item, line);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The position is stored even when no render exists for this index yet; an existing render is
    /// moved at once.
    /// </summary>
    void onUserDefineSkillItemPos(int index, Vector3 pos)
    {
        m_skillBtnPosArr[index] = pos;
        if (m_posSkillItemRenders.ContainsKey(index) && m_posSkillItemRenders[index] != null)
        {
            ExtendFuncHelper.GetRectTransform(m_posSkillItemRenders[index].gameObject).anchoredPosition = m_skillBtnPosArr[index];
        }
    }

    /// <summary>
    /// Recalculates the stick's travel limits from the background width in the same way as a touch
    /// beginning in mode 0.2, and records the stick's resting position.
    /// </summary>
    void UpdateJoyPos(bool isClone = false)
    {
        var joyBackRT = m_goJoyback.GetComponent<RectTransform>();
        var sizeDate = joyBackRT.sizeDelta;
        var joyRT = m_goJoystick.GetComponent<RectTransform>();
        if (isNewShootUI)
            m_fMaxJoyDis = sizeDate.x * 0.5f * 1.3f;
        else
            m_fMaxJoyDis = sizeDate.x * 0.5f;
        m_fMaxJoyDisPow = Mathf.Pow(m_fMaxJoyDis, 2);
        m_fSlowJoyDisPow = Mathf.Pow(m_fMaxJoyDis*0.7f, 2);
        m_kOrigStickPos = joyRT.anchoredPosition;
    }
}
