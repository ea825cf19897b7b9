/*
 * Runs the battle panel's in-fight HUD. It rebuilds the weapon skill buttons from the held
 * weapon's config, and it turns groups of controls on and off from a bit-flag view mode. It also
 * handles chat, voice clips, praise, bag choice and hide-mode view switching. autoSetupViewMode
 * picks a mode from world and player state and passes it to updateViewMode, which masks each flag
 * to show or hide widgets and lazily loads the info panels through asynchronous callbacks that
 * recheck m_mode when they finish. Incoming chat enters through the static Toc_fight_chat, which
 * keeps the last three messages and feeds one queue for command audio and one for voice clips, the
 * latter played one after another by PlayNextAudio.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class PanelBattle : BasePanel
{
    /// <summary>
    /// Rebuilds the skill id list for the held weapon and binds it to pooled skill buttons. The
    /// list has three slots in A, B, C order, and 0 marks an empty slot. A skill whose effect is
    /// jetpack gets no button and sets up flight instead.
    /// </summary>
    private void OnUpdateEquipSkill()
    {
        // Cleared first, so the early returns below leave the list empty; on those paths the
        // existing buttons are not touched.
        m_skillIdList.Clear();

        // 当前没有玩家或者玩家服务器数据
        if (MainPlayer.singleton == null || MainPlayer.singleton.serverData == null)
        {
            return;
        }

        int weapon = MainPlayer.singleton.serverData.curWeapon;

        // 当前没有在手持武器
        if (weapon == -1)
        {
            return;
        }

        // A null line skips filling the list. The loop below still marks every pooled button as
        // not shown.
        ConfigItemWeaponLine weaponline = (ConfigItemWeaponLine)ItemDataManager.GetItem(weapon);
        if (weaponline != null)
        {
            // Each slot keeps its index even when empty: isShowSkill decides whether the id stays
            // or becomes 0, so slot i always maps to button position i.
            m_skillIdList.Add(isShowSkill(weaponline.SkillA) ? weaponline.SkillA : 0);
            m_skillIdList.Add(isShowSkill(weaponline.SkillB) ? weaponline.SkillB : 0);
            m_skillIdList.Add(isShowSkill(weaponline.SkillC) ? weaponline.SkillC : 0);

            // 如果B技能没有，就去副武器里去找B技能
            int subweapon = weaponline.SubWeapon;
            ConfigItemWeaponLine subweaponline = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(subweapon);
            // Only the sub-weapon's B skill is borrowed, and only when the main weapon's B slot
            // ended as 0.
            if (subweaponline != null && m_skillIdList.Count > 1)
            {
                if (m_skillIdList[1] == 0)
                {
                    m_skillIdList[1] = isShowSkill(subweaponline.SkillB) ? subweaponline.SkillB : 0;
                }
            }
        }

        // Flight is reset before the scan, so it stays off unless a jetpack skill is found or the
        // gundam rule below turns it on.
        MainPlayer.singleton.canFly = false;
        // Every pooled button is first marked hidden; the loop below marks as shown only the slots
        // that end up with a visible skill.
        for (int i = 0; i < m_skillItemPoolList.Count; i++)
        {
            SkillItemRender view = m_skillItemPoolList[i];
            if (view != null)
            {
                view.isShow = false;
            }
        }
        for (int i = 0; i < m_skillIdList.Count; i++)
        {
            int SkillId = m_skillIdList[i];
            SkillItemRender skill = null;
            TDSKillInfo data = ConfigManager.GetConfig<ConfigSkill>().GetLine(SkillId);
            // The flight component is initialised only when it never was, or when it was set up
            // with a different skill line. An unchanged jetpack skill therefore does not reset it.
            if (data != null && data.Effect == "jetpack")
            {
                if (MainPlayer.singleton != null)
                {
                    MainPlayer.singleton.canFly = true;
                    if (!MainPlayer.singleton.skillMgr.flm.hasInit)
                    {
                        MainPlayer.singleton.skillMgr.flm.init(data);
                    }
                    else
                    {
                        if (MainPlayer.singleton.skillMgr.flm.dataskill != data)
                        {
                            MainPlayer.singleton.skillMgr.flm.init(data);
                        }
                    }
                }
            }
            else
            {
                // Buttons are pooled by list index; a new one is created only when the pool has no
                // entry at index i. It is built from the position and anchor arrays at that index,
                // so those arrays need an entry for every slot.
                if (m_skillItemPoolList.Count > i)
                {
                    skill = m_skillItemPoolList[i];
                }
                else
                {
                    // New buttons are scaled to 0.7, registered in m_skillGo2SkillRender by their
                    // GameObject, and start unfrozen.
                    skill = CreateSkillItem(m_weaponSkillTran, m_skillBtnPosArr[i], m_skillBtnAnchor[i], i);
                    skill.SetScale(Vector3.one * 0.7f);
                    m_skillItemPoolList.Add(skill);
                    m_skillGo2SkillRender[skill.gameObject] = skill;
                    skill.frozen = false;
                }
                if (SkillId != 0)
                {
                    // SetData runs only when the button's skill changes, and the id-to-button map
                    // is updated at the same time. An empty slot keeps its old data and is simply
                    // hidden.
                    if (skill.skillId != SkillId)
                    {
                        skill.SetData(data);
                        m_dicSkillItemRender[SkillId] = skill;
                    }
                }
                // A slot shows its button only if it has a skill and no visible
                // WeaponSkillItemRender already holds that position. For example, a shown
                // weapon-skill render at position 1 keeps this slot-1 button hidden.
                bool isShow = (SkillId != 0) && !(m_posSkillItemRenders.ContainsKey(i) && m_posSkillItemRenders[i] is WeaponSkillItemRender && (m_posSkillItemRenders[i] as WeaponSkillItemRender).isShow);
                ExtendFuncHelper.TrySetActive(skill.gameObject, isShow);
                skill.isShow = isShow;
                // Only shown buttons claim the position in m_posSkillItemRenders and m_skillGos,
                // so a hidden slot leaves the previous owner's entry in place.
                if (isShow)
                {
                    m_posSkillItemRenders[i] = skill;
                    m_skillGos[i] = skill.gameObject;
                }
            }
        }

        if (WorldManager.singleton.gameRule == "gundam"
                && !MainPlayer.singleton.canFly)
        {
            MainPlayer.singleton.canFly = true;
            if (!MainPlayer.singleton.skillMgr.flm.hasInit)
            {
                MainPlayer.singleton.skillMgr.flm.init(ConfigManager.GetConfig<ConfigSkill>().GetLine(629997));
            }
        }

        RefreshAutoFire();
        CheckJetPack();
    }

    /// <summary>
    /// Speech-recognition callback. Status 1 with a message sends it as chat; every other case
    /// shows a tip. The message is split on '|', with text in part 0 and an integer duration in
    /// part 1, so "hi|3" sends "hi" with duration 3. When SdkManager.IsOverSea is true, a tab is
    /// sent in place of the text.
    /// </summary>
    void OnSpeechHandler(int status, string msg)
    {
        // The speaker overlay is closed first on every outcome.
        PanelSpeechSpeaker.closeSpeaker();
        if (status == 1 && !string.IsNullOrEmpty(msg))
        {
            string[] list = msg.Split('|');
            string content = "\t";
            if (!SdkManager.IsOverSea)
            {
                content = list[0];
            }
            OnChatEditEnd(content, NetChatData.loadSpeechData(), int.Parse(list[1]));
            return;
        }

        // A closed battle panel gets a tip panel, an open one a timed tip. Status 1 reaching here
        // means an empty message and is shown as an error with its status; status 0 shows the
        // fixed no-speech text; any other status shows msg as it is.
        if (!UIManager.IsOpen<PanelBattle>())
        {
            UIManager.ShowTipPanel(status == 1 ? string.Format("Speech Error: \nstatus:{0},\nmessage: {1}", status, msg) : status == 0 ? "Вы ничего не сказали" : msg);
        }
        else
        {
            if (status != 0)
            {
                TipsManager.Instance.showTips(status == 1 ? string.Format("Speech Error: \nstatus:{0},\nmessage: {1}", status, msg) : msg, default(Vector4), default(Vector2), 3);
            }
            else
            {
                TipsManager.Instance.showTips("Вы ничего не сказали", default(Vector4), default(Vector2), 3);
            }
        }
    }

    /// <summary>
    /// Shows the praise count of the local player, for use after the view comes back to the player.
    /// </summary>
    private void UpdatePraiseWhenViewBack()
    {
        m_gjobnum.text = WorldManager.singleton.GetPraise(MainPlayer.singleton.PlayerId).ToString();
    }
    /// <summary>
    /// Toggles hide mode's free view. Going back clears IsHideView, shows or updates the hide
    /// message with code 3, reselects the local player, refreshes praise, dispatches
    /// player_hide_switch_back and swaps the sprite. Leaving is allowed only while IsFrezee is
    /// true; it uses code 4 and dispatches player_hide_switch.
    /// </summary>
    private void OnClickSwitch(GameObject target, PointerEventData eventData)
    {
        if (MainPlayer.singleton.IsHideView)
        {
            MainPlayer.singleton.IsHideView = false;

            if (!UIManager.IsOpen<PanelHideMsg>())
            {
                UIManager.PopPanel<PanelHideMsg>(new object[] { 3, 1 }, false);
            }
            else
            {
                UIManager.GetPanel<PanelHideMsg>().updateview(3, 2);
            }
            m_iSelectedPlayerID = MainPlayer.singleton.PlayerId;
            UpdatePraiseWhenViewBack();
            GameDispatcher.Dispatch("player_hide_switch_back");
            // Mobile always swaps the sprite. On PC the sprite is swapped only if
            // IsPcKeyAutoDefine accepts the R key binding; otherwise the image stays as it is.
            if (Driver.isMobilePlatform)
            {
                m_switch.GetComponent<Image>().SetSprite(ResourceManager.LoadSprite("Battle", "switch"), "");
            }
            else if (GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_R_DOWN"))
            {
                m_switch.GetComponent<Image>().SetSprite(ResourceManager.LoadSprite("BattleNew", "PC_switch"), "");
            }
        }
        else
        {
            if (MainPlayer.singleton.IsFrezee)
            {
                MainPlayer.singleton.IsHideView = true;
                if (!UIManager.IsOpen<PanelHideMsg>())
                {
                    UIManager.PopPanel<PanelHideMsg>(new object[] { 4, 1 }, false);
                }
                else
                {
                    UIManager.GetPanel<PanelHideMsg>().updateview(4, 2);
                }
                GameDispatcher.Dispatch("player_hide_switch");
                if (Driver.isMobilePlatform)
                {
                    m_switch.GetComponent<Image>().SetSprite(ResourceManager.LoadSprite("Battle", "hideBack"), "");
                }
                else if (GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_R_DOWN"))
                {
                    m_switch.GetComponent<Image>().SetSprite(ResourceManager.LoadSprite("Battle", "pc_hide_back"), "");
                }
            }

            // The PC unlock prompt is hidden on every click in this branch, whether or not the
            // switch happened.
            m_pcUnLock.TrySetActive(false);
        }
    }

    /// <summary>
    /// Picks the PC unlock sprite by whether IsPcKeyAutoDefine accepts the E key binding. The
    /// sprite is loaded only when the name differs from last_pcImg, so repeated calls skip the
    /// load. Nothing happens while the prompt is inactive.
    /// </summary>
    private void updatePcUnlockImg()
    {
        if (m_pcUnLock.activeSelf)
        {
            string imgstr = "PC_unlock_noE";
            if (GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_E_DOWN"))
            {
                imgstr = "PC_unlock";
            }
            if (last_pcImg != imgstr)
            {
                last_pcImg = imgstr;
                m_pcUnLock.GetComponent<Image>().SetSprite(ResourceManager.LoadSprite("BattleNew", imgstr), "");
            }
        }
    }

    /// <summary>
    /// Sends a praise request for the selected player. m_iSelectedPlayerID must name a player that
    /// WorldManager knows and that has server data.
    /// </summary>
    private void OnClickGoodJob(GameObject target, PointerEventData eventData)
    {
        tos_fight_praise req = new tos_fight_praise();
        req.pid = WorldManager.singleton.GetPlayerById(m_iSelectedPlayerID).serverData.pid;
        NetLayer.Send(req);
    }

    /// <summary>
    /// Press starts recording. Setting _current_audio to -1 acts as a lock in PlayNextAudio, so
    /// queued voice clips do not play while recording.
    /// </summary>
    void OnAudioBtnActionDown(GameObject target, PointerEventData eventData)
    {
        if (SdkManager.IsSupportFunction("showSpeaker"))
        {
            _current_audio = -1;
            PanelSpeechSpeaker.showSpeaker(0);
        }
        else
        {
            UIManager.ShowNoThisFunc();
        }
    }

    /// <summary>
    /// Release calls showSpeaker with 1, unlocks playback by setting _current_audio to 0, and
    /// drains clips that queued during recording.
    /// </summary>
    void OnAudioBtnActionUp(GameObject target, PointerEventData eventData)
    {
        if (SdkManager.IsSupportFunction("showSpeaker"))
        {
            PanelSpeechSpeaker.showSpeaker(1);
            _current_audio = 0;
            PlayNextAudio();
        }
    }

    /// <summary>
    /// Text-only chat path: no audio and zero duration.
    /// </summary>
    void OnChatEditEnd(string content) { OnChatEditEnd(content, null, 0); }
    /// <summary>
    /// Sends chat unless the text is empty after trimming. The exact strings fps, fpsdebugpanel and
    /// hidefpsdebugpanel are handled locally and never sent. They toggle the FPS object, add or
    /// enable UIGmPanel on the driver object, or disable it if present.
    /// </summary>
    void OnChatEditEnd(string s, byte[] audio_data, int duration)
    {
        // Only spaces and newlines are trimmed, so the tab-only text sent by OnSpeechHandler still
        // passes.
        if (string.IsNullOrEmpty(s.Trim(' ', '\n')))
        {
            return;
        }
        if (s == "fps")
        {
            m_goFps.TrySetActive(!m_goFps.activeSelf);
            return;
        }
        if (s == "fpsdebugpanel")
        {
            var goM = Driver.singleton.gameObject;
            UIGmPanel fpsPanel = goM.AddMissingComponent<UIGmPanel>();
            fpsPanel.enabled = true;
        }
        else if (s == "hidefpsdebugpanel")
        {
            var goM = Driver.singleton.gameObject;
            UIGmPanel fpsPanel = goM.GetComponent<UIGmPanel>();
            if (fpsPanel != null)
            {
                fpsPanel.enabled = false;
            }
        }
        else
        {
            tos_fight_chat chat = new tos_fight_chat();
            chat.type = m_chatType;
            // Text goes through WordFiterManager.Fiter before sending; a null audio buffer is sent
            // as an empty array.
            chat.msg = WordFiterManager.Fiter(s);
            chat.audio_chat = new p_audio_chat()
            {
                content = audio_data != null ? audio_data : new byte[]{},
                duration = duration,
            };
            NetLayer.Send(chat);
            // Both the input text and its text component are cleared after sending; the debug
            // commands above leave the input untouched.
            m_chatInput.text = "";
            m_chatInput.textComponent.text = "";
        }
    }

    void OnBtnChatInputClick(GameObject target, PointerEventData eventData)
    {
        EventSystem.current.SetSelectedGameObject(m_chatInput.gameObject);
    }

    void onClickBtnDMMPcUnLock(GameObject target, PointerEventData eventData)
    {
    }

    /// <summary>
    /// Toggles the chat channel between 0 and 1 and relabels the button. For spectators only the
    /// label is set to the squad text, with no channel change. A living camp 4 player in a
    /// hide-tagged game is pinned to channel 1.
    /// </summary>
    void OnBtnChatTypeClick(GameObject target, PointerEventData eventData)
    {
        if (WorldManager.singleton.isViewBattleModel)
        {
            target.transform.Find("Text").GetComponent<Text>().text = "Отряд";
            return;
        }

        if (WorldManager.singleton.CheckGameTags("hide") && MainPlayer.singleton != null && MainPlayer.singleton.Camp == 4
            && !MainPlayer.singleton.isDead)
        {
            m_chatType = 1;
            target.transform.Find("Text").GetComponent<Text>().text = "Отряд";
            return;
        }

        // Any out-of-range value is wrapped as well; for example, 2 becomes 1.
        m_chatType = (m_chatType + 1) % 2;
        if (m_chatType == 0)
        {
            target.transform.Find("Text").GetComponent<Text>().text = "Итого";
        }
        else if (m_chatType == 1)
        {
            target.transform.Find("Text").GetComponent<Text>().text = "Отряд";
        }
    }

    /// <summary>
    /// Static handler for incoming battle chat. It does nothing unless the battle panel exists, is
    /// open and has its chat grid. It keeps a rolling list of the last three messages, queues
    /// command audio and voice clips separately, and refreshes the grid.
    /// </summary>
    static void Toc_fight_chat(toc_fight_chat data)
    {
        PanelBattle panel = UIManager.GetPanel<PanelBattle>();
        if (panel == null || !panel.IsOpen() || !panel.m_dataGridChat)
        {
            return;
        }
        m_chatDataList.Add(new ItemBattleChatInfo()
        {
            m_proto = data,
            m_startTime = Time.realtimeSinceStartup,
        });
        // Exactly one entry is added per call, so removing index 0 keeps the list at three; the
        // fourth message drops the first.
        if (m_chatDataList.Count > 3)
        {
            m_chatDataList.RemoveAt(0);
        }

        // A positive command_id queues command audio. If nothing is playing, playback starts at
        // once and isplaying is set; otherwise a play call is scheduled 1.5 seconds later, one
        // timer per message.
        if (data.command_id > 0)
        {
            panel._fight_audio_play_list.Enqueue(data.command_id);
        }
        if (panel._fight_audio_play_list.Count > 0)
        {
            if (!isplaying)
            {
                panel.playFightDireAudio();
                isplaying = true;
            }
            else
            {
                float time = 1.5f;
                TimerManager.SetTimeOut(time, () =>
                {
                    panel.playFightDireAudio();
                });
            }
        }
        // The grid gets a fresh array copy of the list on every message.
        panel.m_dataGridChat.Data = m_chatDataList.ToArray();
        // Voice clips are queued only when the speaker function is supported and auto-play is on;
        // the text is shown either way.
        if (!SdkManager.IsSupportFunction("showSpeaker"))
        {
            return;
        }
        if (!panel.m_auto_play_audio)
        {
            return;
        }
        // A clip is queued only when it comes from someone else: the sender must differ from this
        // client's id, and the sender's spectator name must differ from the local role name.
        // Playback starts only when _current_audio is 0, meaning idle and not recording.
        if (data.audio_chat != null && data.audio_chat.audio_id > 0 && WorldManager.singleton != null && data.from != WorldManager.singleton.myid
            && Singleton<PlayerBattleModel>.Instance.GetSpecatorName(data.from) != PlayerSystem.roleData.name)
        {
            panel._audio_play_list.Enqueue(data.audio_chat.audio_id);
            if (panel._current_audio == 0)
            {
                panel.PlayNextAudio();
            }
        }
    }

    /// <summary>
    /// Plays queued clips in order by passing itself as playSpeech's completion callback.
    /// _current_audio holds the playing id, 0 when idle, or -1 while recording. On early exit it
    /// becomes 0 unless it was -1, so a recording lock survives an empty queue or a null m_go.
    /// </summary>
    void PlayNextAudio()
    {
        if (m_go == null || _audio_play_list.Count == 0 || _current_audio == -1)
        {
            _current_audio = _current_audio == -1 ? -1 : 0;
            return;
        }
        _current_audio = _audio_play_list.Dequeue();
        NetChatData.playSpeech(_current_audio, PlayNextAudio);
    }

    void OnPlayerSwitchGun(string weapon_id)
    {
        // The scope toggle shows only in modes with the weapon flag and only for a gun with a
        // scope button. Its sprite is UnMagnifier while the toggle is on and Magnifier otherwise.
        bool isShowMagView = (m_mode & BattleViewMode.MODE_WEAPON) != 0;
        if (MainPlayer.singleton == null || MainPlayer.singleton.serverData == null || !(MainPlayer.singleton.curWeapon is WeaponGun) || !(MainPlayer.singleton.curWeapon as WeaponGun).hasScopeButton)
        {
            isShowMagView = false;
        }
        else
        {
            if (isShowMagView)
            {
                m_Magnifier.GetComponent<Image>().SetSprite(ResourceManager.LoadSprite("Battle", m_Magnifier.isOn ? "UnMagnifier" : "Magnifier"), "");
            }
        }
        // ShowMagnifier runs only on a visibility change, while the sprite above is refreshed even
        // when visibility is unchanged.
        if (isShowMagView != m_Magnifier.gameObject.activeSelf)
        {
            ShowMagnifier(isShowMagView);
        }
        // The unzoom button is hidden whenever the sniper crosshair is not active.
        if (m_UnMagnifier.activeSelf && !m_sightCrossHair.activeSelf)
        {
            m_UnMagnifier.TrySetActive(false);
        }

        // A pending switch flag overrides the visibility just computed. It hides the button once
        // and clears itself, so the next weapon switch shows the button again if it should be
        // visible.
        m_goGrenade.TrySetActive(IsGrenadeVisible() && isShowUIExcPC);
        if (m_bGrenadeSwitch)
        {
            m_bGrenadeSwitch = false;
            m_goGrenade.TrySetActive(false);
        }

        m_goFlashBomb.TrySetActive(IsFlashBombVisible() && isShowUIExcPC);
        if (m_bFlashBombSwitch)
        {
            m_bFlashBombSwitch = false;
            m_goFlashBomb.TrySetActive(false);
        }

        // With the new shoot UI, the shoot icon follows the weapon's sub type: grenade and dagger
        // get their own icons, and everything else gets the bullet icon. weapon_id must parse as
        // an int; an unknown item leaves the icon as it was.
        if (isNewShootUI && !string.IsNullOrEmpty(weapon_id))
        {
            ConfigItemLine item = ItemDataManager.GetItem(int.Parse(weapon_id));
            if (item == null)
            {
                return;
            }
            // 白色按钮默认为“子弹”。
            string image_name = "on_bullet_icon";
            string weaponSubType = ItemDataManager.GetItem(item.ID).SubType;
            if (weaponSubType == GameConst.WEAPON_SUBTYPE_GRENADE)
            {
                image_name = "on_grenade_icon";
            }
            else if (weaponSubType == GameConst.WEAPON_SUBTYPE_DAGGER)
            {
                image_name = "on_knife_icon";
            }
            var imageShootCompment = m_goShoot.GetComponent<Image>();
            imageShootCompment.SetSprite(ResourceManager.LoadSprite("BattleNew", image_name), "");
            imageShootCompment.SetNativeSize();
        }
    }

    /// <summary>
    /// The toggle is shown only when both isShow and isShowUIExcPC are true.
    /// </summary>
    void ShowMagnifier(bool isShow)
    {
        if (m_Magnifier != null)
        {
            m_Magnifier.gameObject.TrySetActive(isShow && isShowUIExcPC);
        }
    }

    //观看其他队友
    void OnSwitchCameraToPartner(int playerID)
    {
        // The watched player is recorded first, so praise requests target them.
        m_iSelectedPlayerID = playerID;

        // In hide mode, watching a camp 4 player shows the praise count, plus the praise button
        // once HideBehavior.PlayerStartFind is true. Taunt shows unless that player isDmmModel.
        // Watching anyone else hides both, and taunt shows only for a local camp 4 player after
        // PlayerStartFind.
        if (WorldManager.singleton.isHideModeOpen)
        {
            BasePlayer viewPlayer = WorldManager.singleton.GetPlayerById(playerID);
            if (viewPlayer != null && viewPlayer.Camp == 4)
            {
                m_goodjob.gameObject.TrySetActive(MainPlayer.singleton != null && HideBehavior.singleton.PlayerStartFind());
                m_goodjobnum.gameObject.TrySetActive(true);
                if (viewPlayer.isDmmModel)
                {
                    OnShowPanelTaunt(false);
                }
                else
                {
                    OnShowPanelTaunt(true);
                }
            }
            else
            {
                m_goodjob.gameObject.TrySetActive(false);
                m_goodjobnum.gameObject.TrySetActive(false);
                m_PanelTaunt.TrySetActive(MainPlayer.singleton != null && MainPlayer.singleton.Camp == 4 && HideBehavior.singleton.PlayerStartFind());
            }
            UpdatePraise();
        }
        // Spectators also tell the server which actor they now watch.
        if (WorldManager.singleton.isViewBattleModel)
        {
            tos_fight_change_spectator req = new tos_fight_change_spectator();
            req.actor_id = playerID;
            NetLayer.Send(req);
        }
    }

    /// <summary>
    /// Hides the bag list and asks the server to equip the chosen bag by group_id; renderData must
    /// be a p_bag.
    /// </summary>
    void changeBag(object renderData)
    {
        m_bagview.TrySetActive(false);
        p_bag render = renderData as p_bag;
        tos_fight_select_equip req = new tos_fight_select_equip();
        req.bagid = render.group_id;
        NetLayer.Send(req);
    }

    /// <summary>
    /// Maps a 1-based shortcut to the bag array, so key 1 selects index 0. Numbers below 1 or above
    /// the bag count are ignored.
    /// </summary>
    private void shortCutKeySelectBag(int bagNum)
    {
        if (bagNum < 1)
        {
            return;
        }

        if (bagNum <= WorldManager.singleton.m_bagdata.Length)
        {
            changeBag(WorldManager.singleton.m_bagdata[bagNum - 1]);
        }
    }

    /// <summary>
    /// Toggles the bag list. When opened, it is placed at the bag button's position plus (233,
    /// 220), raised another 80 when there are more than six bags, and then refreshed.
    /// </summary>
    void ShowBag(GameObject target, PointerEventData eventData)
    {
        m_bagview.TrySetActive(!m_bagview.activeSelf);
        if (m_bagview.activeSelf == true)
        {
            Vector2 temp = m_bag.gameObject.GetRectTransform().anchoredPosition + new Vector2(545.0f - 312.0f, 545.0f - 325.0f);
            if (WorldManager.singleton.m_bagdata.Length > 6)
            {
                temp.y = temp.y + 80.0f;
            }
            m_bagview.GetRectTransform().anchoredPosition = temp;

            UpdateBag();
        }
    }
    /**
    * 自动设置观察模式
    * 调用此函数会导致 ViewMode 重复计算
    */
    public void autoSetupViewMode(bool force = false)
    {
        // Dead, dying or spectating players get MODE_DEAD plus one extra: the gun route for
        // king_solo, the team gun route for king_camp, or the info panel outside survival mode.
        // Living players get the first match in this order: actor_type 100, zombie, the two king
        // tags, hide, survival, dota, then normal.
        if (WorldManager.singleton.isViewBattleModel ||
            (MainPlayer.singleton != null && (MainPlayer.singleton.isDead || MainPlayer.singleton.isDying)))
        {
            uint mode = BattleViewMode.MODE_DEAD;
            if (WorldManager.singleton.CheckGameTags("king_solo"))
            {
                mode |= BattleViewMode.MODE_GUN_ROUTE;
            }
            else if (WorldManager.singleton.CheckGameTags("king_camp"))
            {
                mode |= BattleViewMode.MODE_GUN_ROUTE_TEAM;
            }
            else if (!WorldManager.singleton.isSurvivalTypeModeOpen)
            {
                mode |= BattleViewMode.MODE_INFO;
            }
            updateViewMode(mode, force);
        }
        else
        {
            if (MainPlayer.singleton.serverData.actor_type == 100)
            {
                updateViewMode(BattleViewMode.MODE_HERO, force);
            }
            else if (WorldManager.singleton.isZombieTypeModeOpen)
            {
                // In zombie mode, camp 3 gets the Z mode and every other camp gets the H mode.
                updateViewMode(MainPlayer.singleton.serverData.camp == 3 ? BattleViewMode.MODE_ZOMBIE_Z : BattleViewMode.MODE_ZOMBIE_H, force);
            }
            else if (WorldManager.singleton.CheckGameTags("king_solo"))
            {
                updateViewMode(BattleViewMode.MODE_KING_OF_GUN, force);
            }
            else if (WorldManager.singleton.CheckGameTags("king_camp"))
            {
                updateViewMode(BattleViewMode.MODE_TEAM_KING_OF_GUN, force);
            }
            else if (WorldManager.singleton.CheckGameTags("hide"))
            {
                // In hide games, camp 4 gets the switch and praise widgets, reapplies the saved
                // control layout, and is put on chat channel 1 with squat hidden. Other camps get
                // squat back and channel 0.
                updateViewMode(MainPlayer.singleton.serverData.camp == 4 ? BattleViewMode.MODE_HIDE_O : BattleViewMode.MODE_HIDE_H, force);
                if (MainPlayer.singleton.serverData.camp == 4)
                {
                    m_switch.gameObject.TrySetActive(true);
                    m_goodjobnum.gameObject.TrySetActive(true);
                    m_goodjob.gameObject.TrySetActive(true);

                    ConfigBattleUIControlPos poses = ReadControlPosFromPlayerPrefs();
                    UpdateUserSetUIPos(poses);

                    m_chatType = 1;
                    m_btnChatType.transform.Find("Text").GetComponent<Text>().text = "Отряд";
                    m_Squat.gameObject.TrySetActive(false);
                }
                else
                {
                    m_Squat.gameObject.TrySetActive(true);
                    m_switch.gameObject.TrySetActive(false);

                    m_goodjobnum.gameObject.TrySetActive(false);
                    m_goodjob.gameObject.TrySetActive(false);
                    m_chatType = 0;
                    m_btnChatType.transform.Find("Text").GetComponent<Text>().text = "Итого";
                }
            }
            else if (WorldManager.singleton.isSurvivalTypeModeOpen)
            {
                updateViewMode(BattleViewMode.MODE_SURVIVAL, force);
            }
            else if (WorldManager.singleton.isDotaModeOpen)
            {
                updateViewMode(BattleViewMode.MODE_DOTA, force);
            }
            else
            {
                updateViewMode(BattleViewMode.MODE_NORMAL, force);
            }
        }
    }

    /**
    * 更新观察模式
    * 
    * 根据 mode 更新观察界面
    */
    public void updateViewMode(uint mode, bool force = false)
    {
        // An unchanged mode returns early unless force is true. Each widget below is touched only
        // when its active state differs from its flag. Some also need isShowUIExcPC or world
        // checks, so a widget can stay hidden with its flag set.
        if (m_mode == mode && !force)
        {
            return;
        }

        m_mode = mode;

        // The three panel setups run on every accepted change, and each one both shows and hides
        // its panel.
        setupInfoPanel(m_mode); // 战斗情况
        setupGunRoutePanel(m_mode); // 枪王顺序面板
        setupTeamGunRoutePanel(m_mode); //组枪王顺序面板

        bool isShow = (m_mode & BattleViewMode.MODE_SNIPER) != 0;
        if (m_sightCrossHair.activeSelf != isShow)
        {
            m_sightCrossHair.TrySetActive(isShow);
        }

        isShow = (m_mode & BattleViewMode.MODE_SUBINFO) != 0;
        if (m_BattleSubInfo.gameObject.activeSelf != isShow)
        {
            m_BattleSubInfo.gameObject.TrySetActive(isShow);
        }

        // 更新设置按钮
        isShow = ((m_mode & BattleViewMode.MODE_FUNCTION)) > 0 && !RoomModel.IsGuideStage;
        // The settings button also stays hidden during the guide stage.
        if (m_setting_btn.activeSelf != isShow)
        {
            m_setting_btn.TrySetActive(isShow);
        }

        // 更新技能表
        isShow = ((m_mode & BattleViewMode.MODE_SKILL)) > 0;
        if (m_SkillList.activeSelf != isShow)
        {
            m_SkillList.TrySetActive(isShow);
        }

        // 更新手雷和弹药
        isShow = (m_mode & BattleViewMode.MODE_WEAPON) != 0;
        if (m_ArmorBullet.gameObject.activeSelf != isShow)
        {
            // The armour and bullet display is switched through its enable property and forced off
            // in super hero games.
            m_ArmorBullet.enable = WorldManager.singleton.isSuperHero ? false : isShow;
        }
        if (m_LoadBullet.activeSelf != isShow)
        {
            // Reload is hidden for bow weapons; auto-switch is hidden for bow and super hero
            // games.
            m_LoadBullet.TrySetActive(isShow && isShowUIExcPC && !WorldManager.singleton.isBow);
        }
        if (m_goAutoSwitchGun.activeSelf != isShow)
        {
            m_goAutoSwitchGun.TrySetActive(isShow && isShowUIExcPC && !WorldManager.singleton.isBow && !WorldManager.singleton.isSuperHero);
        }
        if (m_Magnifier.gameObject.activeSelf != isShow)
        {
            ShowMagnifier(isShow);
        }

        // 更新切换武器列表
        isShow = (m_mode & BattleViewMode.MODE_SWITCH_WEAPON) != 0;
        if (m_goGunList.gameObject.activeSelf != isShow)
        {
            m_goGunList.gameObject.TrySetActive(isShow);
        }
        // 更新动作按钮
        isShow = (m_mode & BattleViewMode.MODE_ACTION) != 0;
        if (m_Jump.activeSelf != isShow)
        {
            m_Jump.TrySetActive(isShow && isShowUIExcPC);
        }

        if (m_goLeftJump.activeSelf != isShow)
        {
            m_goLeftJump.TrySetActive(isShow && isShowUIExcPC);
        }

        if (m_Squat.activeSelf != isShow)
        {
            m_Squat.TrySetActive(isShow && isShowUIExcPC);
        }

        //更新控制按钮
        isShow = ((m_mode & BattleViewMode.MODE_CTRL)) != 0;
        if (m_goJoyback.activeSelf != isShow)
        {
            // The joystick background shows only when m_joystickMoveType equals exactly 0.1f.
            m_goJoyback.TrySetActive(isShow && isShowUIExcPC && m_joystickMoveType == 0.1f);
        }

        if (m_goAim.activeSelf != isShow)
        {
            m_goAim.TrySetActive(isShow && isShowUIExcPC);
        }

        // OnShootPointerUp is called with null target and event data, so it must accept both.
        refreshViewModeByLogic();

        OnShootPointerUp(null, null);
    }

    /// <summary>
    /// Static, so every panel instance shares one shoot-down flag.
    /// </summary>
    public static bool IsShootDown
    {
        get { return m_bIsShootDown; }
        set
        {
            m_bIsShootDown = value;
        }
    }

    /// <summary>
    /// Loads the battle info panel on first need and only toggles it afterwards.
    /// m_battle_info_loading blocks a second load while one is pending. The callback clears it and
    /// drops the result if m_go is null or the info flag was cleared meanwhile, so a later mode
    /// change loads it again.
    /// </summary>
    void setupInfoPanel(uint mode)
    {
        if ((mode & BattleViewMode.MODE_INFO) > 0)
        {
            if (m_BattleInfoPanel == null && !m_battle_info_loading)
            {
                m_battle_info_loading = true;

                string path = "UI/Battle/ViewBattlingMode";
                System.Action<GameObject> ResLoadedCallback =
                delegate (GameObject go)
                {
                    m_battle_info_loading = false;

                    if (m_go == null || ((m_mode & BattleViewMode.MODE_INFO) == 0))
                    {
                        return;
                    }
                    m_BattleInfoPanel = go;
                    m_BattleInfoPanel.name = "ViewBattlingMode";
                    m_BattleInfoPanel.transform.SetParent(m_tran);
                    m_BattleInfoPanel.transform.localScale = Vector3.one;

                    // 游戏引导中点击禁止打开战斗信息界面 Begin
                    UGUIClickHandler.Get(go).onPointerClick += (target, eventData) =>
                    {
                        if (RoomModel.IsGuideStage)
                        {
                            return;
                        }
                        // 重新检测开关
                        if ((m_mode & BattleViewMode.MODE_FUNCTION) > 0)
                        {
                            UIManager.PopPanel<PanelBattleRecord>(new object[] { 0 });
                        }
                    };
                    // 游戏引导中点击禁止打开战斗信息界面 End

                    // 默认对齐
                    (m_BattleInfoPanel.transform as RectTransform).anchoredPosition = new Vector2(0f, 0f);
                    m_BattleInfoPanel.AddMissingComponent<BattlingMode>().Init();
                    // 数据修正
                    if (Singleton<PlayerBattleModel>.Instance.battle_info.is_set_once)
                    {
                        OnUpdateBattleState(Singleton<PlayerBattleModel>.Instance.battle_state, true);
                    }
                };
                ResourceManager.LoadUI(path, ResLoadedCallback);
            }
            else if (m_BattleInfoPanel != null && !m_BattleInfoPanel.activeSelf)
            {
                m_BattleInfoPanel.TrySetActive(true);
            }
        }
        else if (m_BattleInfoPanel != null && m_BattleInfoPanel.activeSelf)
        {
            m_BattleInfoPanel.TrySetActive(false);
        }
    }

    /// <summary>
    /// Same lazy-load pattern for the team hero panel, with its own loading flag and the
    /// TEAM_HERO_INFO flag. Here the component is added to the loaded object, and its click handler
    /// has no guide-stage check.
    /// </summary>
    void setupTeamHeroInfoPanel(uint mode)
    {
        if ((mode & BattleViewMode.MODE_TEAM_HERO_INFO) > 0)
        {
            if (m_team_hero_info_panel == null && !m_team_hero_info_loading)
            {
                m_team_hero_info_loading = true;

                string path = "UI/Battle/BattleTeamHeroInfoPanel";
                System.Action<GameObject> ResLoadedCallback =
                delegate (GameObject go)
                {
                    m_team_hero_info_loading = false;

                    if (m_go == null || ((m_mode & BattleViewMode.MODE_TEAM_HERO_INFO) == 0))
                    {
                        return;
                    }
                    m_team_hero_info_panel = go.AddComponent<BattleTeamHeroInfoPanel>();
                    m_team_hero_info_panel.name = "BattleTeamHeroInfoPanel";
                    m_team_hero_info_panel.transform.SetParent(m_tran);
                    m_team_hero_info_panel.transform.localScale = Vector3.one;
                    m_team_hero_info_panel.Init();
                    UGUIClickHandler.Get(go).onPointerClick += (target, eventData) =>
                    {
                        // 重新检测开关
                        if ((m_mode & BattleViewMode.MODE_FUNCTION) > 0)
                        {
                            UIManager.PopPanel<PanelBattleRecord>(new object[] { 0 });
                        }
                    };

                    // 默认对齐
                    (m_team_hero_info_panel.transform as RectTransform).anchoredPosition = new Vector2(-3f, 0f);
                    // 数据修正
                    if (Singleton<PlayerBattleModel>.Instance.battle_info.is_set_once)
                    {
                        OnUpdateBattleState(Singleton<PlayerBattleModel>.Instance.battle_state, true);
                    }
                };
                ResourceManager.LoadUI(path, ResLoadedCallback);
            }
            else if (m_team_hero_info_panel != null && !m_team_hero_info_panel.gameObject.activeSelf)
            {
                m_team_hero_info_panel.gameObject.TrySetActive(true);
            }
        }
        else if (m_team_hero_info_panel != null && m_team_hero_info_panel.gameObject.activeSelf)
        {
            m_team_hero_info_panel.gameObject.TrySetActive(false);
        }
    }

    /// <summary>
    /// Directly shows or hides the sub info widget, skipped when it is null. A later updateViewMode
    /// with a changed mode sets it from MODE_SUBINFO again.
    /// </summary>
    public void ShowBattleSubInfo(bool isShow)
    {
        if (m_BattleSubInfo != null)
        {
            m_BattleSubInfo.gameObject.TrySetActive(isShow);
        }
    }
}
