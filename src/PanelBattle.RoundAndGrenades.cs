/*
 * Drives the battle panel's reactions to round flow, map trigger zones, quick-throw buttons, the
 * scope and battle-state changes. Control layout is read from a URL-escaped string saved in
 * PlayerPrefs, with fallback to defaults, and applied to each control's RectTransform. The grenade
 * and flash bomb buttons share state with their per-frame update methods: button-down resets a
 * hold timer and sets a ready flag, the update method adds frame time to it, and the release
 * decides between a tap that switches weapon and a hold that throws. Battle-state updates pick
 * effects, sounds, countdown values and notices from the current game rule's WinType and game
 * tags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PanelBattle : BasePanel
{
    /// <summary>
    /// 射击区域的位置与大小
    /// </summary>
    private void UpdateShooterPos()
    {
        // Records the aim control's resting position and the largest shoot distance. The aim size
        // read here is replaced at once and never used.
        RectTransform rt = m_rtAim;
        Vector2 size = rt.sizeDelta;
        // This is a snapshot taken at call time, so the call has to come after any layout change
        // to the aim control, or the stored origin will not match where the control really sits.
        m_kAimOriginPos = rt.anchoredPosition;
        rt = m_rtShoot;
        size = rt.sizeDelta;
        // Only the shoot area's width sets the distance; its height is ignored. It is squared once
        // so callers can compare squared distances. For example, a width of 200 gives 40000.
        m_fMaxShootDis = size.x;
        m_fMaxShootDisPow = Mathf.Pow(m_fMaxShootDis, 2);
    }

    /// <summary>
    /// 设置控件按钮的位置
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="info"></param>
    private void SetUIControlPos(GameObject obj, ConfigBattleUIControlPosLine info)
    {
        // Copies anchors, size, uniform scale and anchored position from one config line onto the
        // object's RectTransform.
        RectTransform rt = obj.GetComponent<RectTransform>();
        Vector2 anchor = rt.anchorMin;
        anchor.x = info.fAnchorMinX;
        anchor.y = info.fAnchorMinY;
        // Anchors are set before anchoredPosition because anchoredPosition is measured from the
        // anchor reference point. Setting the position first would place it against the old
        // anchors.
        rt.anchorMin = anchor;
        anchor = rt.anchorMax;
        anchor.x = info.fAnchorMaxX;
        anchor.y = info.fAnchorMaxY;
        rt.anchorMax = anchor;
        Vector2 size = rt.sizeDelta;
        size.x = info.fWidth;
        size.y = info.fHeight;
        rt.sizeDelta = size;
        Vector3 scale = rt.localScale;
        // One config value drives all three axes, so this layout data cannot give a control
        // non-uniform scale.
        scale.x = info.fLocalScale;
        scale.y = info.fLocalScale;
        scale.z = info.fLocalScale;
        rt.localScale = scale;
        Vector2 position = rt.anchoredPosition;
        position.x = info.anchorX;
        position.y = info.anchorY;
        rt.anchoredPosition = position;
    }

    private ConfigBattleUIControlPos ReadControlPosFromPlayerPrefs()
    {
        // A new ScriptableObject instance is built on every call, so each caller gets its own copy
        // of the layout data.
        ConfigBattleUIControlPos data = ScriptableObject.CreateInstance<ConfigBattleUIControlPos>();
        // A missing key returns the "" default, which is treated the same way as an empty saved
        // value.
        string str = PlayerPrefs.GetString(SAVE_BATTLE_UI_POS_KEY, "");
        bool needSetDefault = false;
        if (str != "")
        {
            try
            {
                // The saved text is stored URL-escaped and is unescaped before parsing. If Load
                // throws for any reason, the catch below handles it.
                data.Load(WWW.UnEscapeURL(str));
            }
            catch
            {
                needSetDefault = true;
                // Deleting the unreadable entry means later calls skip straight to the defaults
                // instead of failing to parse the same text again.
                PlayerPrefs.DeleteKey(SAVE_BATTLE_UI_POS_KEY);
            }
        }
        // The missing-value case and the unreadable-value case both end up here and load the
        // built-in default layout.
        if (needSetDefault || str == "")
        {
            data.Load(m_defaultControlPosInfo);
        }
        return data;
    }

    private void OnBattleRoundStart()
    {
        // Per-round reset: auto fire is refreshed, the pick-up prompt and title are hidden, and
        // dropped items from the last round are cleared.
        RefreshAutoFire();
        ShowPickUpHander(false);
        DropItemManager.singleton.ClearDropItems();
        m_paneltitle.TrySetActive(false);
    }

    private void OnBattleOver()
    {
        // Both boss HP bars are removed through static Try calls, so this works whichever score
        // panel was in use.
        PanelBattleSurvivalScore.TryDeleteBossHPBar();
        PanelBattleDotaScore.TryDeleteBossHPBar();

        ShowPickUpHander(false);
        DropItemManager.singleton.ClearDropItems();
    }

    void OnEnterBurstPoint(GameObject whichBurstPoint, GameObject go, string type, int id)
    {
        // Trigger-zone entry callback. It does nothing without a local player, and it only reacts
        // when the entering object is that player's own GameObject.
        if (MainPlayer.singleton == null)
        {
            return;
        }

        if (go == MainPlayer.singleton.gameObject)
        {
            if (type == "Burst")
            {
                // The zone object's name is parsed as the point number, so zone names must be
                // integer text; Convert.ToInt32 throws FormatException otherwise.
                m_iBurstPoint = Convert.ToInt32(whichBurstPoint.name);
                // A bomb holder is offered placing. Otherwise only a camp 1 player standing in the
                // zone where the bomb is placed is offered removal. For example, with the bomb at
                // point 2, a camp 1 player entering zone "2" sees the remove button.
                if (MainPlayer.singleton.isBombHolder)
                {
                    ShowPlaceBombBtn(true);
                }
                else if (MainPlayer.singleton.Camp == 1 && BurstBehavior.singleton.IsC4BombPlaced() && m_iBurstPoint == BurstBehavior.singleton.bomb_placed_point)
                {
                    ShowRemoveBombBtn(true);
                }
            }
            else if (type == "Rescue")
            {
                // The id is kept for the later rescue action; CheckShowRescueBtn decides whether
                // the button actually appears.
                m_iBeRescuedPlayerID = id;
                CheckShowRescueBtn(id);
            }
            else if (type == "Buff")
            {
                ShowBuyBuffBtn(true);
            }
            else if (type == "Gun")
            {
                ShowBuyGunBtn(true);
            }
            else if (type == "Bullet")
            {
                ShowBuyBulletBtn(true);
            }
            else if (type == "DefendBuff")
            {
                // The Defend variants show the same buy buttons as their plain counterparts.
                ShowBuyBuffBtn(true);
            }
            else if (type == "DefendGun")
            {
                ShowBuyGunBtn(true);
            }
            else if (type == "DefendBullet")
            {
                ShowBuyBulletBtn(true);
            }
        }
    }

    void OnStayInBurstPoint(GameObject whichBurstPoint, GameObject go, string type, int id)
    {
        // Runs again while the player stays inside a zone. It keeps the point number and rescue
        // target current, so a bomb placed while the player is already in the zone still brings up
        // the remove button. The place and buy buttons are only decided on entry.
        if (MainPlayer.singleton == null)
        {
            return;
        }

        if (go == MainPlayer.singleton.gameObject)
        {
            if (type == "Burst")
            {
                m_iBurstPoint = Convert.ToInt32(whichBurstPoint.name);
                if (MainPlayer.singleton.Camp == 1 && BurstBehavior.singleton.IsC4BombPlaced() && m_iBurstPoint == BurstBehavior.singleton.bomb_placed_point)
                {
                    ShowRemoveBombBtn(true);
                }
            }
            else if (type == "Rescue")
            {
                m_iBeRescuedPlayerID = id;
                CheckShowRescueBtn(id);
            }
        }
    }

    void OnLeaveBurstPoint(GameObject whichBurstPoint, GameObject go, string type, int id)
    {
        // Exit callback that undoes what entry showed. Zero is used as "no point" and "no rescue
        // target".
        if (MainPlayer.singleton == null)
        {
            return;
        }

        if (go == MainPlayer.singleton.gameObject)
        {
            if (type == "Burst")
            {
                ShowPlaceBombBtn(false);
                ShowRemoveBombBtn(false);
                m_iBurstPoint = 0;
            }
            else if (type == "Rescue")
            {
                m_iBeRescuedPlayerID = 0;
                ShowRescueBtn(false);
                if (RescueBehavior.singleton != null)
                {
                    // Leaving a rescue zone cancels any rescue in progress, not just the button.
                    RescueBehavior.singleton.StopRescue();
                }
            }
            else if (type == "Buff")
            {
                ShowBuyBuffBtn(false);
            }
            else if (type == "Gun")
            {
                ShowBuyGunBtn(false);
            }
            else if (type == "Bullet")
            {
                ShowBuyBulletBtn(false);
                if (SurvivalBehavior.singleton != null)
                {
                    // Leaving a bullet zone stops an ongoing purchase as well as hiding the
                    // button.
                    SurvivalBehavior.singleton.StopBuy(true);
                }
            }
            else if (type == "DefendBuff")
            {
                ShowBuyBuffBtn(false);
            }
            else if (type == "DefendGun")
            {
                ShowBuyGunBtn(false);
            }
            else if (type == "DefendBullet")
            {
                ShowBuyBulletBtn(false);
                if (SurvivalBehavior.singleton != null)
                {
                    SurvivalBehavior.singleton.StopBuy(true);
                }
            }

            // Cleared on leaving a zone of any type, including unmatched types, so an E-key action
            // bound inside a zone cannot fire after the player walks out.
            pcShortCutKeyECallBack = null;
        }
    }

    /// <summary>
    /// Per-frame step of the grenade flow. While the button is held, the hold time grows; once it
    /// reaches GRENADE_TIME_UP_DOWN_INTERVAL, the pressed event is sent once more, and the hasPress
    /// latch stops it from repeating.
    /// </summary>
    void UpdateGrenade()
    {
        if (m_bGrenadeReady)
        {
            m_fPressLastTime += Time.deltaTime;
            if (m_fPressLastTime >= GRENADE_TIME_UP_DOWN_INTERVAL && !hasPress)
            {
                hasPress = true;
                OnGrenadePressed();
            }
        }
        else
        {
            // This branch runs after release: the update flag and latch are cleared, then the hold
            // length picks the action.
            m_bGrenadeUpdate = false;
            hasPress = false;
            //副武器为手雷
            if (m_fPressLastTime < GRENADE_TIME_UP_DOWN_INTERVAL)
            {
                if (MainPlayer.singleton == null)
                {
                    // Without a local player this returns before m_bGrenadeSwitch is set, so no
                    // switch is recorded.
                    return;
                }
                //switch to gun 
                m_bGrenadeSwitch = true;
                // The grenade id from server data is turned into the string form
                // OnPlayerSwitchNextGun expects.
                string weaponId = MainPlayer.singleton.serverData.grenadeID.ToString();
                OnPlayerSwitchNextGun(weaponId);
            }
            else
            {
                OnGrenadeThrowed();
            }
        }
    }

    /// <summary>
    /// Same tap-or-hold logic as UpdateGrenade, but with its own timer, latch and flags, so the two
    /// throwables are tracked separately.
    /// </summary>
    void UpdateFlashBomb()
    {
        if (m_bFlashBombReady)
        {
            m_fFlashBombPressLastTime += Time.deltaTime;
            if (m_fFlashBombPressLastTime >= GRENADE_TIME_UP_DOWN_INTERVAL && !hasFlashBombPress)
            {
                hasFlashBombPress = true;
                OnFlashBombPressed();
            }
        }
        else
        {
            m_bFlashBombUpdate = false;
            hasFlashBombPress = false;
            //副武器为闪光弹
            if (m_fFlashBombPressLastTime < GRENADE_TIME_UP_DOWN_INTERVAL)
            {
                if (MainPlayer.singleton == null)
                {
                    return;
                }
                //switch to gun 
                m_bFlashBombSwitch = true;
                string weaponId = MainPlayer.singleton.serverData.flashBombID.ToString();
                OnPlayerSwitchNextGun(weaponId);
            }
            else
            {
                OnFlashBombThrowed();
            }
        }
    }

    #region 主角投掷物品流程

    void OnSpyButtonDown(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Sends the request straight to the server with no local checks.
        NetLayer.Send(new tos_fight_actor2spy());
    }

    void OnGrenadeButtonDown(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Every quick-throw entry point checks canUseQuickThrowButton first, so nothing is sent
        // without a player that is able to fire.
        if (!canUseQuickThrowButton)
        {
            return;
        }
        //按下手雷按钮
        if (Time.realtimeSinceStartup - m_fLastGrenadeTime < GRENADE_TIME_INTERVAL)
        {
            m_bGrenadeReady = false;
            return;
        }
        // Uses realtimeSinceStartup, which keeps counting when Time.timeScale changes.
        m_fLastGrenadeTime = Time.realtimeSinceStartup;
        // The hold timer starts at zero here so UpdateGrenade measures from this press.
        m_fPressLastTime = 0;
        m_bGrenadeReady = true;
        m_bGrenadeUpdate = true;
        OnGrenadePressed();
    }
    void OnFlashBombButtonDown(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!canUseQuickThrowButton)
        {
            return;
        }
        //按下闪光弹按钮
        if (Time.time - m_fLastFlashBombTime < GRENADE_TIME_INTERVAL)
        {
            m_bFlashBombReady = false;
            return;
        }
        m_fLastFlashBombTime = Time.time;
        m_fFlashBombPressLastTime = 0;
        m_bFlashBombReady = true;
        m_bFlashBombUpdate = true;
        OnFlashBombPressed();
    }
    /// <summary>
    /// Sends the start-throw input. The same event is sent with false in OnGrenadeThrowed to end
    /// it, and listeners must register this exact string.
    /// </summary>
    private void OnGrenadePressed()
    {
        if (!canUseQuickThrowButton)
        {
            return;
        }
        //panelbattle press grenade.
        GameDispatcher.Dispatch<bool>("input_fire_greande_start", true);
    }
    private void OnFlashBombPressed()
    {
        if (!canUseQuickThrowButton)
        {
            return;
        }
        GameDispatcher.Dispatch<bool>("input_fire_flashbomb_start", true);
    }

    void OnGrenadeButtonUp(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!canUseQuickThrowButton)
        {
            return;
        }
        // Clearing the ready flag sends UpdateGrenade into its release branch, and the throw is
        // also ended right here.
        m_bGrenadeReady = false;
        m_goGrenade.TrySetActive(false);
        OnGrenadeThrowed();
    }
    void OnFlashBombButtonUp(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!canUseQuickThrowButton)
        {
            return;
        }
        m_bFlashBombReady = false;
        m_goFlashBomb.TrySetActive(false);
        OnFlashBombThrowed();
    }

    private void OnGrenadeThrowed()
    {
        if (!canUseQuickThrowButton)
        {
            return;
        }
        // The bag is marked as selected before the false event ends the throw input.
        Singleton<PlayerBattleModel>.Instance.bag_selected = true;
        GameDispatcher.Dispatch<bool>("input_fire_greande_start", false);
    }

    void OnFlashBombThrowed()
    {
        if (!canUseQuickThrowButton)
        {
            return;
        }

        Singleton<PlayerBattleModel>.Instance.bag_selected = true;
        GameDispatcher.Dispatch<bool>("input_fire_flashbomb_start", false);
    }
    /// <summary>
    /// True only when a local player and its weapon manager exist, no throw weapon is already in
    /// use, and firing is not forbidden.
    /// </summary>
    bool canUseQuickThrowButton
    {
        get
        {
            if (MainPlayer.singleton != null && MainPlayer.singleton.weaponMgr != null &&
                !MainPlayer.singleton.weaponMgr.usingThrowWeapon && !MainPlayer.singleton.ForbidFire)
            {
                return true;
            }
            return false;
        }
    }
    #endregion

    #region//镜头焦距改变

    void onShowGunScope(int zoomMode)
    {
        // Mode 0 returns to the normal view: the magnifier toggle is turned off and its icon
        // reset, the magnifier button is shown only for a gun with a scope button, and the sight
        // crosshair is swapped back for the normal one.
        if (zoomMode == 0)//普通视野
        {
            m_Magnifier.isOn = false;
            m_Magnifier.GetComponent<Image>().SetSprite(ResourceManager.LoadSprite(AtlasName.Battle, "Magnifier"));
            //是否有开镜
            if (MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && MainPlayer.singleton.curWeapon is WeaponGun && (MainPlayer.singleton.curWeapon as WeaponGun).hasScopeButton)
                ShowMagnifier(true);
            m_UnMagnifier.TrySetActive(false);
            //hide sight crosshair, show normal crosshair.
            m_sightCrossHair.TrySetActive(false);
            SetCrossHairVisible(true);
        }
        else if (zoomMode > 0)
        {
            // Any positive mode shows the sight crosshair and chooses its style. Negative modes
            // change nothing.
            SetCrossHairVisible(false);
            m_sightCrossHair.TrySetActive(true);
            changeCrossHairType();
        }
    }

    void changeCrossHairType()
    {
        // SniperUI comes from WorldManager's current player if it has a weapon, otherwise from the
        // local player. It stays 0 when neither has one, and then no sprite is changed.
        int sniperUI = 0;
        if (WorldManager.singleton.curPlayer != null && WorldManager.singleton.curPlayer.curWeapon != null)
        {
            sniperUI = WorldManager.singleton.curPlayer.curWeapon.weaponConfigLine.SniperUI;
        }
        else if (MainPlayer.singleton != null && MainPlayer.singleton.curWeapon != null)
        {
            sniperUI = MainPlayer.singleton.curWeapon.weaponConfigLine.SniperUI;
        }
        // Style 1 loads the simple sprites and fixes the centre at 640x640. Style 2 loads the
        // complex sprites and uses the centre sprite's native size. Other values keep the current
        // sprites.
        if (sniperUI == 1)
        {
            m_CrossHairCenterImage.SetSprite(ResourceManager.LoadSprite(AtlasName.Battle, "simpleCrosshair"));
            m_CrossHairHImage.SetSprite(ResourceManager.LoadSprite(AtlasName.Battle, "simpleImage"));
            m_CrossHairVImage.SetSprite(ResourceManager.LoadSprite(AtlasName.Battle, "simpleImage"));
            m_CrossHairCenterImage.rectTransform.sizeDelta = new Vector2(640, 640);
        }
        else if (sniperUI == 2)
        {
            m_CrossHairCenterImage.SetSprite(ResourceManager.LoadSprite(AtlasName.Battle, "complexCrosshair"));
            m_CrossHairHImage.SetSprite(ResourceManager.LoadSprite(AtlasName.Battle, "complexImage"));
            m_CrossHairVImage.SetSprite(ResourceManager.LoadSprite(AtlasName.Battle, "complexImage"));
            m_CrossHairCenterImage.SetNativeSize();
        }
        // The horizontal and vertical images are resized to their native size in every case, so
        // they match whatever sprite they hold.
        m_CrossHairHImage.SetNativeSize();
        m_CrossHairVImage.SetNativeSize();
    }

    void OnShowUnMagnifier(bool value)
    {
        // Ignored unless the view mode includes the weapon bit, and while the magnifier toggle is
        // on.
        if ((m_mode & BattleViewMode.MODE_WEAPON) == 0)
            return;
        if (m_Magnifier.isOn)
            return;
        // The un-magnifier appears only when asked to and when isShowUIExcPC allows it. The
        // magnifier button does the opposite, and is shown only for guns that have a scope button.
        m_UnMagnifier.TrySetActive(value && isShowUIExcPC);
        if (value)
        {
            ShowMagnifier(false);
        }
        else if (MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && MainPlayer.singleton.curWeapon is WeaponGun && (MainPlayer.singleton.curWeapon as WeaponGun).hasScopeButton)
            ShowMagnifier(true);
    }

    void OnClickMagnifier(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Reads the toggle's current state: on turns the scope on and shows the UnMagnifier icon,
        // off turns it off and restores the Magnifier icon.
        if (m_Magnifier.isOn)
        {
            GameDispatcher.Dispatch("input_enable_gun_scope", true);
            m_Magnifier.GetComponent<Image>().SetSprite(ResourceManager.LoadSprite(AtlasName.Battle, "UnMagnifier"));
        }
        else
        {
            GameDispatcher.Dispatch("input_enable_gun_scope", false);
            m_Magnifier.GetComponent<Image>().SetSprite(ResourceManager.LoadSprite(AtlasName.Battle, "Magnifier"));
        }
    }

    #endregion

    #region//战场信息更新对接(king_solo,king_camp)
    /// <summary>
    /// 更新战报信息
    /// </summary>
    private void OnBattleInfoUpdate()
    {
        SBattleInfo battle_info = Singleton<PlayerBattleModel>.Instance.battle_info;
        // Refreshes the gun-route panels according to the game tag; nothing runs until battle info
        // exists.
        if (battle_info != null)
        {
            if (WorldManager.singleton.CheckGameTags("king_solo") && m_gun_route_panel != null)
            {
                m_gun_route_panel.updateData();
            }

            if (WorldManager.singleton.CheckGameTags("king_camp"))
            {
                if (m_team_gun_route_panel != null)
                {
                    m_team_gun_route_panel.updateData();
                }

                // The guards make sure camps[0].players[0] exists before it is indexed.
                // KingCampPlayNoticePanel relies on this check, because it reads the same entry
                // without checking.
                if (battle_info.camps != null && battle_info.camps.Count > 0 && battle_info.camps[0].players != null && battle_info.camps[0].players.Count > 0)
                {
                    int tmpstep = _team_king_of_gun_step;
                    _team_king_of_gun_step = battle_info.camps[0].players[0].king_weapon_seq;
                    // A notice plays only when a step was already known and has changed. For
                    // example, 0→1 just records the step, while 1→2 plays the notice.
                    if (tmpstep > 0 && _team_king_of_gun_step != tmpstep)
                    {
                        //播放“进入XX键”Notice
                        KingCampPlayNoticePanel();
                    }
                }
            }
        }
    }
    #endregion

    #region 暴君对抗"进入XX键"提示
    /// <summary>
    /// 播放“进入XX键”
    /// </summary>
    private void KingCampPlayNoticePanel()
    {
        SBattleInfo battle_info = Singleton<PlayerBattleModel>.Instance.battle_info;
        SBattleCamp lastWinnerBattleCamp = null;
        SBattleCamp rivalBattleCamp = null;
        // Splits the camps into the last winner and a rival. If more than two camps fail to match,
        // the last one in the list becomes the rival.
        foreach (SBattleCamp battleCamp in battle_info.camps)
        {
            if (battleCamp.camp == battle_info.king_camp_last_win)
            {
                lastWinnerBattleCamp = battleCamp;
            }
            else
            {
                rivalBattleCamp = battleCamp;
            }
        }
        int stepNo = battle_info.camps[0].players[0].king_weapon_seq;
        // Camp icon 1 is used when there is no last winner or the winner is camp 1, and icon 2
        // otherwise. The winner's number style follows the same rule.
        string countryImgName = ((lastWinnerBattleCamp == null || lastWinnerBattleCamp.camp == 1) ? "camp_ico_1" : "camp_ico_2");
        ConfigKing king_cfg = ConfigManager.GetConfig<ConfigKing>();
        TDGunKingRule kingClassInfo = king_cfg.GetLine(stepNo);
        // Falls back to weapon type 2 when the current step has no config line.
        string weaponTypeImg = kingClassInfo != null ? ("weapon_type_txt_" + kingClassInfo.WeaponTypeInt) : "weapon_type_txt_2";

        string winnerScorePreName = (lastWinnerBattleCamp == null || lastWinnerBattleCamp.camp == 1) ? "num_o" : "num_b";
        int winnerScore = lastWinnerBattleCamp != null ? lastWinnerBattleCamp.king_camp_score : 0;
        string rivalScorePreName = "num_gray";
        int rivalScore = rivalBattleCamp != null ? rivalBattleCamp.king_camp_score : 0;

        string rivalClassImgName = "num_o_plus";

        TDGunKingRule rivalKingClassInfo = stepNo > 1 ? king_cfg.GetLine(stepNo - 1) : king_cfg.GetLine(1);
        int rivalClassScore = rivalKingClassInfo != null ? rivalKingClassInfo.CampScore : 0;
        NoticePanelProp noticeProp = new NoticePanelProp();
        noticeProp.symbolIconList.Add(new SpriteProp() { atlas = AtlasName.Battle, sprite = countryImgName, pos = new Vector2(70f, 56f) });
        noticeProp.symbolIconList.Add(new SpriteProp() { atlas = AtlasName.Battle, sprite = weaponTypeImg, pos = new Vector2(-110f, -55f) });
        noticeProp.numIconList.Add(new ImgNumProp() { preName = winnerScorePreName, atlas = AtlasName.Battle, align = 0, gap = -7, pos = new Vector2(-140f, 0f), value = winnerScore });
        noticeProp.numIconList.Add(new ImgNumProp() { preName = rivalScorePreName, atlas = AtlasName.Battle, align = 0, gap = -7, pos = new Vector2(-50f, 0f), value = rivalScore });

        noticeProp.symbolIconList.Add(new SpriteProp() { atlas = AtlasName.Battle, sprite = rivalClassImgName, pos = new Vector2(130f, 5f) });
        noticeProp.numIconList.Add(new ImgNumProp() { preName = rivalScorePreName, atlas = AtlasName.Battle, align = 0, gap = -7, pos = new Vector2(150f, 5f), value = rivalClassScore });

        // All sprite and number offsets above are positions inside this notice, which stays up for
        // 5 seconds.
        PlayNoticePanel(AtlasName.GunKing, "gun_route_step_tips", 5F, new Vector2(0f, 0f), noticeProp);
    }
    #endregion

    #region//前段轮次播报(fight_in_turn)
    /// <summary>
    /// 播报即将进入第N轮
    /// </summary>
    private void PlayRoundTip(int round)
    {
        // Only shows in fight-in-turn mode with its behaviour present. The sprite is chosen by
        // round, so round 2 uses "round3_2", and it stays up for BEFORE_START_SEC.
        if (WorldManager.singleton.isFightInTurnModeOpen && FightInTurnBehavior.singleton != null)
        {
            NoticePanelProp noticeProp = new NoticePanelProp();
            noticeProp.bgAltas = "";

            noticeProp.symbolIconList.Add(new SpriteProp() { atlas = "Common", sprite = "round3_" + round, pos = new Vector2(114f, -90f) });
            PlayNoticePanel("Common", "round3", FightInTurnBehavior.singleton.BEFORE_START_SEC, new Vector2(0f, -90f), noticeProp);
        }
    }
    #endregion

    #region//战局状态更新对接
    private void OnUpdateBattleState(SBattleState data)
    {
        // Normal server updates pass force = false; force replays the notices that are otherwise
        // tied to the Init state.
        OnUpdateBattleState(data, false);
    }

    /// <summary>
    ///  战报状态更新
    /// </summary>
    private void OnUpdateBattleState(SBattleState data, bool force)
    {
        // The rule line is used without a null check, so the current gameRule must exist in
        // ConfigGameRule.
        ConfigGameRuleLine ruleLine = ConfigManager.GetConfig<ConfigGameRule>().GetLine(WorldManager.singleton.gameRule);
        int battleState = data.state;
        switch (battleState)
        {
            case (int)BattleState.Prepare:
                refreshViewModeByLogic();
                UnshowSomeBtn();
                // Passing 0 makes the countdown show the full Time_play during Prepare.
                ResetBattleCD(0);
                if ((data.round == 1) && (!WorldManager.singleton.isSuperHero))
                {
                    // The start effect plays only in round 1 outside superhero mode, and only if
                    // no earlier start effect is still alive, so it cannot be stacked.
                    if (m_startBattleEffect == null || m_startBattleEffect.isDestroy)
                        PlayStateEffect("UI_zhandoukaishi");
                    Singleton<PlayerBattleModel>.Instance.ClearBattleRecord();
                }
                AudioManager.PlayFightUISound("battleStart");
                if (MainPlayer.singleton != null)
                {
                    MainPlayer.singleton.IsHideView = false;
                }
                m_gjobnum.text = "0";
                break;
            case (int)BattleState.Playing:
                ShowMuchKillMsg();
                PlayRoundTip(data.round);
                _round_become_zombie = true;
                m_iSelectedPlayerID = 0;
                m_gjobnum.text = "0";
                if (UIManager.IsOpen<PanelHideWin>())
                    UIManager.GetPanel<PanelHideWin>().HidePanel();
                // Playing starts the countdown from the round time in battle info, through
                // ResetBattleCD's Time_play minus run_time.
                ResetBattleCD(Singleton<PlayerBattleModel>.Instance.battle_info.round_time);
                if (ruleLine.CheckGameTags("zombie_mode", "survivalMode"))
                {
                    AudioManager.PlayBgMusic();
                }
                break;
            case (int)BattleState.RoundOver:
                if (ruleLine.CheckGameTags("zombie_mode", "survivalMode"))
                {
                    if (AudioManager.IsBgMusicPlaying())
                    {
                        AudioManager.StopBgMusic();
                    }
                }
                GameDispatcher.Dispatch<bool>("PC_EVENT_STEP_USESKILL", false);
                UnshowSomeBtn();
                // The -2 value makes ResetBattleCD send -1, which differs from GameOver's -1,
                // which sends 0.
                ResetBattleCD(-2f);
                if (ruleLine.WinType == "zombie" || ruleLine.WinType == "zombie_hero")
                {
                    // Zombie modes choose the round effect by whether last_win equals the human
                    // camp.
                    PlayStateEffect(Singleton<PlayerBattleModel>.Instance.battle_state.last_win == (int)ECamp.HUMAN ? "UI_renleishengli" : "UI_shenghuatishengli");
                }
                else if (ruleLine.WinType == "hide")
                {
                    // Hide mode counts as a win for the hiding side when any camp 4 player is
                    // still alive, and the win panel receives that list.
                    if (GetHideAlive().Length > 0)
                    {
                        PlayStateEffect("UI_maomaofangshengli");
                        UIManager.PopPanel<PanelHideWin>(GetHideAlive());
                    }
                    else
                    {
                        PlayStateEffect("UI_renleishengli");
                    }
                }
                else if (ruleLine.WinType == "challenge")
                {
                    if (Singleton<PlayerBattleModel>.Instance.CheckRoundWin(m_iSelectedPlayerID))
                    {
                        PlayStateEffect("UI_survival_roundwin");
                    }
                }
                else
                {
                    // Other modes show a round win or loss effect only when the rule allows more
                    // than one round.
                    if (ruleLine.MaxRound > 1)
                    {
                        string uieffect;
                        uieffect = Singleton<PlayerBattleModel>.Instance.CheckRoundWin(m_iSelectedPlayerID) ? "UI_huiheshengli" : "UI_huiheshibai";
                        PlayStateEffect(uieffect);
                        if (WorldManager.singleton.isFightInTurnModeOpen)
                            UIEffect.ShowEffect(m_tranRoomTip, uieffect);
                    }

                }
                WorldManager.singleton.ClearAllHaloEffect();
                break;
            case (int)BattleState.GameOver:
                UnshowSomeBtn();
                ResetBattleCD(-1);
                if (ruleLine.WinType == "zombie" || ruleLine.WinType == "zombie_hero")
                {
                    PlayStateEffect("UI_zhandoujieshu");
                    AudioManager.PlayFightUISound("battleEnd");
                }
                else if (ruleLine.WinType == "king_solo")
                {
                    // King solo shows the winner's name with an effect for 4 seconds. The timer
                    // checks go for null because Unity reports a destroyed object as null.
                    SBattlePlayer killing = Singleton<PlayerBattleModel>.Instance.GetKingSolo();
                    if (killing != null)
                    {
                        m_txtCenterName_txt.text = PlayerSystem.GetRoleNameFull(killing.name, killing.player_id);
                        GameObject go = m_txtCenterName.gameObject;
                        go.TrySetActive(true);
                        UIEffect.ShowEffect(m_txtCenterName, UIEffectShowType.SiblingAfter, "UI_qiangwangzhiwang", 4f, true);
                        TimerManager.SetTimeOut(4f, () =>
                        {
                            if (go != null)
                            {
                                go.TrySetActive(false);
                            }
                        });
                    }
                    else
                    {
                        PlayStateEffect("UI_zhandoujieshu");
                        AudioManager.PlayFightUISound("battleEnd");
                    }
                }
                else if (ruleLine.WinType == "hide")
                {
                    PlayStateEffect("UI_zhandoujieshu");
                    AudioManager.PlayFightUISound("battleEnd");
                }
                else
                {
                    // Standard modes pick the effect, sound and voice together from a single
                    // CheckGameWin result.
                    bool win = Singleton<PlayerBattleModel>.Instance.CheckGameWin(m_iSelectedPlayerID);
                    PlayStateEffect(win ? "UI_zhandoushengli" : "UI_zhandoushibai");
                    AudioManager.PlayFightUISound(win ? "battleWin" : "battleFail");
                    AudioManager.PlayFightUIVoice(win ? "victory" : "defeat");
                }
                //如果是生存之王或血战或任务结算界面或世界boss或躲猫猫,会自己在世界boss处理结算界面
                if (ruleLine.WinType != "king_solo" && ruleLine.WinType != "survival"
                    && ruleLine.WinType != "defend" && ruleLine.WinType != "world_boss"
                    && ruleLine.WinType != "hide" && ruleLine.WinType != "zombie"
                    && ruleLine.WinType != "zombie_hero" && ruleLine.WinType != "zombie_ultimate"
                    && ruleLine.WinType != "challenge"
                    && m_panelmvp != null)
                {
                    // Shown for every WinType outside the excluded list above, provided the MVP
                    // panel exists, and hidden after 3 seconds.
                    m_panelmvp.TrySetActive(true);
                    m_mvpname.text = GetMvpName();
                    float lasttime = 3f;
                    TimerManager.SetTimeOut(lasttime, () =>
                    {
                        if (m_panelmvp != null)
                        {
                            m_panelmvp.TrySetActive(false);
                        }
                    });
                }

                // Background music stops at game over in every mode.
                AudioManager.StopBgMusic();
                break;
        }
        // Rescue notices show only on Init or a forced update and never while spectating.
        if (WorldManager.singleton.isRescueModeOpen && !WorldManager.singleton.isViewBattleModel)
        {
            if (data.state == (int)BattleState.Init || force)
            {

                string noticePrefabStr = "";
                if (WorldManager.singleton.CheckGameTags("explode_revive"))
                {
                    if (MainPlayer.singleton != null)
                    {
                        // Explode revive chooses the notice by the local player's camp. With no
                        // local player the name stays empty.
                        noticePrefabStr = MainPlayer.singleton.Camp == (int)ECamp.HUMAN ? "explode_notice1" : "explode_notice2";
                    }
                }
                else if (WorldManager.singleton.CheckGameTags("dagger_revive"))
                {
                    noticePrefabStr = "dagger_notice";
                }
                if (noticePrefabStr.IsNullOrEmpty())
                {
                    // This return leaves the whole method, so the tag-based notices below are
                    // skipped whenever rescue mode finds no notice to show.
                    return;
                }
                PlayNoticePanel(AtlasName.Battle, noticePrefabStr, 8F, new Vector2(0, 80));
            }
        }
        if (WorldManager.singleton.CheckGameTags("king_solo"))
        {
            if (data.state == (int)BattleState.Init || force)
            {
                NoticePanelProp noticeProp = new NoticePanelProp();
                noticeProp.bgAltas = AtlasName.Battle;
                noticeProp.bgName = "battle_step_tips_bg";

                // PC and web place the notice 600 to the left at half scale, while other platforms
                // centre it at full size.
                if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
                {
                    PlayNoticePanel(AtlasName.GunKing, "gun_route_tips_0", 5F, new Vector3(-600, 0), noticeProp, true, new Vector3(0.5f, 0.5f, 0.5f));
                }
                else
                {
                    PlayNoticePanel(AtlasName.GunKing, "gun_route_tips_0", 5F, Vector2.zero, noticeProp);
                }
            }
        }
        else if (WorldManager.singleton.CheckGameTags("king_camp"))
        {
            if (data.state == (int)BattleState.Init || force)
            {
                NoticePanelProp noticeProp = new NoticePanelProp();
                noticeProp.bgAltas = AtlasName.Battle;
                noticeProp.bgName = "battle_step_tips_bg";

                if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
                {
                    PlayNoticePanel(AtlasName.GunKing, "gun_route_tips_1", 5F, new Vector3(-600, 0), noticeProp, true, new Vector3(0.5f, 0.5f, 0.5f));
                }
                else
                {
                    PlayNoticePanel(AtlasName.GunKing, "gun_route_tips_1", 5F, Vector2.zero, noticeProp);
                }
            }
        }
        else if (WorldManager.singleton.CheckGameTags("dagger", "grenade", "handgun", "snipe"))
        {
            if (data.state == (int)BattleState.Playing)
            {
                if (WorldManager.singleton.isViewBattleModel)
                {
                    return;
                }

                // The sprite name comes from the rule's GameType, so a GameType of X loads
                // "X_tip". It shows when play begins, but not while spectating.
                string noticeTips = ruleLine.GameType + "_tip";
                PlayNoticePanel(AtlasName.Battle, noticeTips, 5F, new Vector2(0, 80));
            }
        }
        else if (WorldManager.singleton.CheckGameTags("bow"))
        {
            if (data.state == (int)BattleState.Prepare)
            {
                if (WorldManager.singleton.isViewBattleModel)
                {
                    return;
                }
                PlayNoticePanel(AtlasName.Battle, "bow_notice", 5F, new Vector2(0, 80));
            }
        }
        else if (WorldManager.singleton.CheckGameTags("randequip"))
        {
            if (data.state == (int)BattleState.Prepare)
            {
                if (WorldManager.singleton.isViewBattleModel)
                {
                    return;
                }
                PlayNoticePanel(AtlasName.Battle, "randequip_notice", 5F, new Vector2(0, 80));
            }
        }
    }

    #endregion

    private string GetMvpName()
    {
        // Returns the first player flagged as MVP in allPlayer's enumeration order, or "" when
        // none is flagged.
        foreach (var kc in WorldManager.singleton.allPlayer)
        {
            if (kc.Value.isMVP == true)
            {
                return kc.Value.PlayerName;
            }
        }
        return "";
    }


    private PanelHideWin.winData[] GetHideAlive()
    {
        // Alive camp 4 players are gathered into a buffer that holds 5. Only the filled entries
        // are copied into an array of exact length, so with no survivors the result is empty.
        PanelHideWin.winData[] hideList = new PanelHideWin.winData[5];
        int winCount = 0;
        foreach (BasePlayer basePlayer in WorldManager.singleton.allPlayer.Values)
        {
            if (basePlayer.serverData.alive && basePlayer.serverData.camp == 4)
            {
                PanelHideWin.winData hideDate = new PanelHideWin.winData();
                hideDate.id = basePlayer.configData.ID;
                hideDate.name = basePlayer.serverData.name;
                hideList[winCount] = hideDate;
                winCount++;
            }
        }
        PanelHideWin.winData[] datalist = new PanelHideWin.winData[winCount];
        for (int i = 0; i < winCount; i++)
        {
            datalist[i] = hideList[i];
        }
        return datalist;
    }

    #region 战场计时相关

    private void ResetBattleCD(float run_time = -1)
    {
        // Only rules with a positive Time_play drive the gun-route countdowns.
        ConfigGameRuleLine battleRule = ConfigManager.GetConfig<ConfigGameRule>().GetLine(WorldManager.singleton.gameRule);
        if (battleRule != null && battleRule.Time_play > 0)
        {
            // A run_time of 0 or more gives Time_play - run_time (300 with 120 gives 180). A value
            // of -2 gives -1, and any other negative value gives 0.
            float time = run_time >= 0 ? battleRule.Time_play - run_time : (run_time == -2 ? -1 : 0);

            if (m_gun_route_panel != null)
                m_gun_route_panel.setCD(time);

            if (m_team_gun_route_panel != null)
                m_team_gun_route_panel.setCD(time);
        }
    }

    #endregion
}
