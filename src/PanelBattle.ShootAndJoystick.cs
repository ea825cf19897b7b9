/*
 * Turns the battle panel's touch input into game events and drives its hit feedback. The input
 * covers firing, sub-fire, joystick movement, view switching and weapon-skill slots. Pointer
 * handlers check MainPlayer.singleton state, then dispatch GameDispatcher events such as
 * INPUT_FIRE_START, INPUT_FIRE_SUB_START, INPUT_MOVE_SLOW and camera-switch events. Fields such as
 * IsShootDown, m_bCover, isHeavyKnifeModeOn, m_watchType and m_posSkillItemRenders carry state
 * from one call to the next. OnPlayerBeHit creates a direction indicator and restarts the red
 * flash, and UpdateBeHit must then run every frame to fade the flash and destroy expired
 * indicators. OnUpdateWeaponSkill places the awaken-skill render into slot 0 or 1, and
 * OnHideAwakenSkill puts back the pooled render it displaced.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PanelBattle : BasePanel
{
/// <summary>
/// With no ID passed, the next weapon ID comes from MainPlayer. INPUT_SWITCH_WEAPON is dispatched
/// only if an ID results, so an empty next ID does nothing.
/// </summary>
private void OnPlayerSwitchNextGun(string strWeaponID = "")
{
    if( string.IsNullOrEmpty( strWeaponID ) )
        strWeaponID = MainPlayer.singleton.GetNextWeaponID();

    if (!string.IsNullOrEmpty(strWeaponID))
        GameDispatcher.Dispatch<string>(GameEvent.INPUT_SWITCH_WEAPON, strWeaponID);
}

private void OnDragPartnerCameraControll(GameObject target, UnityEngine.EventSystems.PointerEventData eventdata)
{
    // Passes the drag delta in pixels straight to the scene camera controller. The drag is dropped
    // when no controller exists.
    if (null != SceneCameraController.singleton)
        SceneCameraController.singleton.OnDrag(eventdata.delta.x, eventdata.delta.y);
}

public RectTransform getRectTransform
{
    get
    {
        // Adds a RectTransform to m_go if it has none, so the first read of this getter can change
        // the object.
        return ExtendFuncHelper.AddMissingComponent<RectTransform>(m_go);
    }
}

public void OnShootPointerDown(GameObject go, UnityEngine.EventSystems.BaseEventData eventData)
{
    // While covered, a press is ignored completely: no sprite or scale change and no fire event.
    if (m_bCover)
        return;

    if(isNewShootUI)
    {
        // The IsShootDown guard keeps a repeated down event without an up from shrinking the aim
        // again. OnShootPointerUp multiplies by the same 1.2 to restore it, for example 1 becomes
        // 0.833 and then 1 again.
        if (!IsShootDown)
        {
            var scale = m_goAim.transform.localScale;
            m_goAim.transform.localScale = scale / 1.2f;
        }
    }
    else
    {
        // In the old UI the pressed sprites are shown unless the player's Camp is 4, in which case
        // the current sprites stay.
        if( MainPlayer.singleton != null && MainPlayer.singleton.Camp != 4 )
            SetAimShootImg ("AimPress1", "ShootPress1");
    }

    // The press flag is set before firing so the matching up handler knows a scale change needs
    // undoing.
    IsShootDown = true;
    fire(true);
}

public void SetAimShootImg(string aimString, string ShootStr)
{
    // Both sprites load synchronously from the "Battle" group and replace the aim and shoot images
    // together.
    ExtendFuncHelper.SetSprite(m_goAim.GetComponent<Image>(), ResourceManager.LoadSprite("Battle", aimString));
    ExtendFuncHelper.SetSprite(m_goShoot.GetComponent<Image>(), ResourceManager.LoadSprite("Battle", ShootStr));
}

public void OnShootPointerUp(GameObject go, UnityEngine.EventSystems.BaseEventData eventData)
{
    // Unlike the down handler, this runs even while covered. OnCover depends on that to release
    // the trigger.
    if (isNewShootUI)
    {
        // The scale is restored only if a press was recorded, so a release without a press, as
        // from OnCover, leaves the aim size unchanged.
        if (IsShootDown)
        {
            var scale = m_goAim.transform.localScale;
            m_goAim.transform.localScale = scale * 1.2f;
        }
    }
    else
    {
        if( MainPlayer.singleton != null && MainPlayer.singleton.Camp != 4 )
            SetAimShootImg ("Aim1", "Shoot1");
    }
    

    IsShootDown = false;
    // Autofire stop is dispatched before the release event from fire(false).
    GameDispatcher.Dispatch(GameEvent.MAINPLAYER_STOP_AUTOFIRE);
    fire(false);
}

private void fire(bool keyDown)
{
    // In dmm model every press and release goes to INPUT_FIRE_START. With no player, no current
    // weapon or no weapon config line, nothing is dispatched.
    if (MainPlayer.singleton != null && MainPlayer.singleton.isDmmModel)
    {
        GameDispatcher.Dispatch<bool>(GameEvent.INPUT_FIRE_START, keyDown);
    }
    else if(MainPlayer.singleton != null && MainPlayer.singleton.curWeapon != null && MainPlayer.singleton.curWeapon.weaponConfigLine != null)
    {
        // For weapon classes 7, 10 and 12, the main button sends sub-fire only when heavy knife
        // mode is on and normal knife mode is off. OnSubFireDown toggles that mode for the same
        // three classes.
        if ((MainPlayer.singleton.curWeapon.weaponConfigLine.Class == 7 || MainPlayer.singleton.curWeapon.weaponConfigLine.Class == 10 || MainPlayer.singleton.curWeapon.weaponConfigLine.Class == 12) &&
            !isNormalKnifeMode() && isHeavyKnifeModeOn)
        {
            GameDispatcher.Dispatch<bool>(GameEvent.INPUT_FIRE_SUB_START, keyDown);
        }
        else
        {
            GameDispatcher.Dispatch<bool>(GameEvent.INPUT_FIRE_START, keyDown);
        }
    }
}

/// <summary>
/// 玩家被击
/// </summary>
protected void OnPlayerBeHit(Vector3 attkPos)
{
    Vector2 localPos;
    // The angle is measured on the horizontal plane from the player's facing to the attacker. It
    // then picks a point on a circle around the screen centre.
    float angle = CalcAttackAngle(attkPos);
    CalcBeHitPos(angle, out localPos);

    // Each hit gets its own indicator object, parented without keeping its world position. The
    // indicator is added to m_lstBeHitObjs at once, even though its sprite arrives later.
    GameObject goTexiao = new GameObject("behit");
    goTexiao.transform.SetParent(m_tran, false);
    ExtendFuncHelper.AddMissingComponent<RectTransform>(goTexiao);
    ExtendFuncHelper.AddMissingComponent<Image>(goTexiao);

    // The sprite loads through a callback, so size, anchors, position and rotation are applied
    // only when it arrives. The lambda captures localPos and angle from this call.
    ResourceManager.LoadSprite("Battle", "be_hit", (Sprite sp) =>
    {
        Image img = goTexiao.GetComponent<Image>();
        ExtendFuncHelper.SetSprite(img, sp);
        RectTransform rt = goTexiao.GetComponent<RectTransform>();
        rt.anchoredPosition = localPos;
        // sizeDelta is set to the sprite's own rect with centre anchors, so the indicator draws at
        // native sprite size.
        float fWidth = sp.rect.width;
        float fHeight = sp.rect.height;
        Vector2 anchor = new Vector2(0.5f, 0.5f);
        rt.anchorMin = anchor;
        rt.anchorMax = anchor;
        Vector2 size = rt.sizeDelta;
        size.x = fWidth;
        size.y = fHeight;
        rt.sizeDelta = size;
        // Rotating by the same angle used for placement keeps the sprite turned toward the
        // attacker's side of the circle.
        rt.localEulerAngles = new Vector3(0, 0, angle);
    });

    // UpdateBeHit destroys this object and removes it from the list once Active() returns false.
    BeHitObj behitObj = new BeHitObj(goTexiao, attkPos);
    m_lstBeHitObjs.Add(behitObj);

    // The red overlay goes to full alpha and its timer to BE_HIT_TIME. UpdateBeHit then fades it
    // out linearly.
    Color color = m_redObj.m_imgRed.color;
    m_redObj.m_fTime = BE_HIT_TIME;
    color.a = 1f;
    m_redObj.m_imgRed.color = color;
}

/// <summary>
/// 计算攻击玩家与自身夹角
/// </summary>
/// <param name="attkPos">攻击玩家的点</param>
private static float CalcAttackAngle(Vector3 attkPos)
{
    // The currently viewed player is used first, with MainPlayer as a fallback. With neither
    // present the angle is 0.
    BasePlayer player = WorldManager.singleton.curPlayer;
    if (player == null)
    {
        if (MainPlayer.singleton == null) return 0f;
        player = MainPlayer.singleton;
    }

    // Both vectors are flattened to y = 0 and normalised, so a height difference between the
    // players does not change the angle.
    Vector3 vecToAttacker = attkPos - player.position; vecToAttacker.y = 0f; vecToAttacker.Normalize();
    Vector3 vecSelf = player.transform != null ? player.transform.forward : Vector3.zero; vecSelf.y = 0f; vecSelf.Normalize();

    // Vector3.Angle only spans 0 to 180, so the sign of the cross product's y picks the side.
    // Facing forward, an attacker on the left gives 90, on the right 270, behind 180, and dead
    // ahead 360 because cross.y is 0 there.
    Vector3 cross = Vector3.Cross(vecToAttacker, vecSelf);
    float angle;
    if (cross.y > 0f)
    {
        angle = Vector3.Angle(vecToAttacker, vecSelf);
    }
    else
    {
        angle = 360f - Vector3.Angle(vecToAttacker, vecSelf);
    }
    return angle;
}

/// <summary>
/// 计算受击点在屏幕上的Pivot(0.5)锚点坐标
/// </summary>
private static void CalcBeHitPos(float angle, out Vector2 anchorPos)
{
    // The radius is 194 pixels at a screen height of 640 and scales with height. For example, 1080
    // gives 194 * 1080 / 640 = 327.375.
    float dis = 194f * Screen.height / 640;
    // Adding 90 degrees puts angle 0 straight up from the centre. An angle of 90 gives cos 180 =
    // -1, which lands left of centre, matching an attacker on the left.
    float posX = Screen.width / 2 + dis * Mathf.Cos((angle + 90) * Mathf.PI / 180);
    float posY = Screen.height / 2 + dis * Mathf.Sin((angle + 90) * Mathf.PI / 180);

    // The screen point is converted through the UI camera into local coordinates of
    // m_parentRectTransform. The sprite callback assigns this value as anchoredPosition.
    RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parentRectTransform, new Vector2(posX, posY), UIManager.m_uiCamera, out anchorPos);
}

/// <summary>
/// 看不到时，取消射击
/// </summary>
protected void OnCover()
{
    // The flag is set first so presses during cover are dropped. OnShootPointerUp is then called
    // with null arguments, which it never reads, to release the trigger.
    m_bCover = true;
    OnShootPointerUp(null,null);
}

protected void OnUnCover()
{
    // Only clears the flag, so firing resumes with the next press, not automatically.
    m_bCover = false;
}

protected void OnSettingUpdate()
{
    // Re-applies battle settings when they change: grenade button, auto-switch button, aim
    // position, aim sensitivity and auto audio.
    ExtendFuncHelper.TrySetActive(m_goGrenade, IsGrenadeVisible() && isShowUIExcPC);
    bool bShowGun = (m_mode & BattleViewMode.MODE_WEAPON) > 0 && GlobalBattleParams.singleton.GetBattleParam("WeaponSwitch") == 1;

    // The auto-switch button changes only when its state differs from the wanted one, the non-PC
    // controls are shown and the rule is not gundam. When it is turned on, bow and superhero
    // worlds still keep it hidden.
    if(m_goAutoSwitchGun.activeSelf != bShowGun && isShowUIExcPC && WorldManager.singleton.gameRule != GameConst.GAME_RULE_GUNDAM )
        ExtendFuncHelper.TrySetActive(m_goAutoSwitchGun, bShowGun && isShowUIExcPC && !WorldManager.singleton.isBow && !WorldManager.singleton.isSuperHero);
    m_rtAim.anchoredPosition = m_kAimOriginPos;

    m_fAimSensity = GlobalBattleParams.singleton.GetBattleParam("AimSensity");
    // The stored setting is scaled by 50, so a value of 2 becomes 100.
    m_fAimAccTimes = GlobalBattleParams.singleton.GetBattleParam("AimAccTimes") * 50;
    m_auto_play_audio = GlobalBattleParams.singleton.GetBattleParam("BattleAutoAudio") == 1f;

    // Turning auto audio off throws away any audio still queued in _audio_play_list.
    if (!m_auto_play_audio)
        _audio_play_list.Clear();
}

private void OnForbidSwitch(bool forbid)
{
    ExtendFuncHelper.TrySetActive(m_goGunList.gameObject,!forbid);
}

private void OnForbidMove(bool forbid)
{
    // The joystick background also stays hidden whenever isShowUIExcPC is false, even if movement
    // is allowed.
    ExtendFuncHelper.TrySetActive(m_goJoyback, !forbid && isShowUIExcPC);
}

private void OnSubFireUp(GameObject target,UnityEngine.EventSystems.PointerEventData eventData)
{
    // A sub-fire release is sent in normal knife mode or for WEAPON_SUBTYPE_WEAPON1 weapons. For
    // other weapons no release is dispatched.
    if (isNormalKnifeMode())
    {
        GameDispatcher.Dispatch<bool>(GameEvent.INPUT_FIRE_SUB_START, false);
    }
    else if(MainPlayer.singleton != null && MainPlayer.singleton.curWeapon != null && MainPlayer.singleton.curWeapon.weaponConfigLine != null && MainPlayer.singleton.curWeapon.weaponConfigLine.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1)
    {
        GameDispatcher.Dispatch<bool>(GameEvent.INPUT_FIRE_SUB_START, false);
    }
}

private void OnSubFireDown(GameObject target,UnityEngine.EventSystems.PointerEventData eventData)
{
    // In normal knife mode a sub-fire press is sent. Weapon classes 7, 10 and 12 instead flip
    // heavy knife mode and send nothing, and every other class sends a sub-fire press.
    if (isNormalKnifeMode())
    {
        GameDispatcher.Dispatch<bool>(GameEvent.INPUT_FIRE_SUB_START, true);
    }
    else if(MainPlayer.singleton != null && MainPlayer.singleton.curWeapon != null && MainPlayer.singleton.curWeapon.weaponConfigLine != null )
    {
        if (MainPlayer.singleton.curWeapon.weaponConfigLine.Class != 7 && MainPlayer.singleton.curWeapon.weaponConfigLine.Class != 10 && MainPlayer.singleton.curWeapon.weaponConfigLine.Class != 12)
        {
            GameDispatcher.Dispatch<bool>(GameEvent.INPUT_FIRE_SUB_START, true);
        }
        else
        {
            // The flag persists between presses and decides whether fire() sends the main button
            // as sub-fire.
            isHeavyKnifeModeOn = !isHeavyKnifeModeOn;
            changeHeavyKnifeTypeIcon();
        }
    }
}

private void changeHeavyKnifeTypeIcon()
{
    // The icon shows the heavy knife sprite while the mode is on and the big knife button sprite
    // while it is off.
    if (isHeavyKnifeModeOn)
    {
        ExtendFuncHelper.SetSprite(m_imgSubFire, ResourceManager.LoadSprite("BattleNew", "heavyKnife"));
    }
    else
    {
        ExtendFuncHelper.SetSprite(m_imgSubFire, ResourceManager.LoadSprite("BattleNew", "big_knife_btn"));
    }
}

private void ShowSubFireBtn(bool isShow)
{
    if (null == m_goSubFire) return;
    // Hidden whenever isShowUIExcPC is false, whatever isShow says.
    ExtendFuncHelper.TrySetActive(m_goSubFire, isShow && isShowUIExcPC);
}

private void OnClickSwitchView(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
{
    // m_watchType cycles 0, 1, 2, where 0 is third person, 1 is first person and 2 is free view.
    // Without spectator_switch, step 1 jumps straight to 2 after turning first person on, so the
    // next click wraps to 0 and free view is never reached.
    m_watchType = (++m_watchType) % 3;
    // In hide mode, a watched player who cannot be watched in first person sends the cycle back to
    // third person.
    if(m_watchType == 1 && WorldManager.singleton.isHideModeOpen)
    {
        BasePlayer player = WorldManager.singleton.GetPlayerById(ChangeTeamView.watchedPlayerID);
        if (player != null && !player.canFirstPersonWatch)
            m_watchType = 0;
    }
    if (m_watchType == 0)
    {
        // Free view is stopped before any switch to a person view so the two camera modes do not
        // run together.
        if (FreeViewPlayer.singleton.isRuning)
            FreeViewPlayer.singleton.Stop();

        GameDispatcher.Dispatch<bool>(GameEvent.GAME_SWITCH_CAMERA_CHANGE_FIRST_PERSON_VIEW, false);
        GameDispatcher.Dispatch(GameEvent.UI_SWITCH_PERSON_VIEW);
    }
    else if (m_watchType == 1)
    {
        if (FreeViewPlayer.singleton.isRuning)
            FreeViewPlayer.singleton.Stop();
        GameDispatcher.Dispatch<bool>(GameEvent.GAME_SWITCH_CAMERA_CHANGE_FIRST_PERSON_VIEW, true);
        if (!Singleton<PlayerBattleModel>.Instance.battle_info.spectator_switch)
        {
            m_watchType = 2;
        }
    }
    else if (m_watchType == 2)
    {
        // Free view turns first person off, starts FreeViewPlayer, shows the joystick background
        // and points the camera at the watched player.
        GameDispatcher.Dispatch<bool>(GameEvent.GAME_SWITCH_CAMERA_CHANGE_FIRST_PERSON_VIEW, false);
        FreeViewPlayer.singleton.Run();
        OnSwitchFreeView();
        GameDispatcher.Dispatch<int>(GameEvent.GAME_SWITCH_CAMERA_TO_PARTNER, ChangeTeamView.watchedPlayerID);
    }

    // The rank panel follows the view only when spectator_switch is on.
    if (Singleton<PlayerBattleModel>.Instance.battle_info.spectator_switch)
        dealESGRankPanel();
}

private void dealESGRankPanel()
{
    PanelESGkillRank p = UIManager.GetPanel<PanelESGkillRank>();
    // The kill-rank panel is hidden in first person. In the other views it is popped on the POP
    // layer if it is not already open.
    if (m_watchType == 1)
    {
        if (null != p && p.IsOpen())
            p.HidePanel();
    }
    else
    {
        if(null == p || !p.IsOpen())
            UIManager.PopPanel<PanelESGkillRank>(null, false, null, LayerType.POP, 0.75f);
    }
}

private void ShowSwitchViewBtn(bool isShow)
{
    if (null == m_goSwitchView) return;
    ExtendFuncHelper.TrySetActive(m_goSwitchView, isShow);
}

private void EnableSwitchBtn(bool isEnable)
{
    if (null == m_goSwitchView) return;
    // Only disables input on the button and the second component. The switch-view object stays
    // visible.
    m_btnSwitchView.enabled = isEnable;
    m_chSwitchView.enabled = isEnable;
}

#region 武器技能
private void onWeaponSkillItemClick(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
{
    // The clicked object must already be registered in m_skillGo2SkillRender. The awaken render is
    // added to it when it is created.
    SkillItemRender skillRender = m_skillGo2SkillRender[target];
    if (!MainPlayer.singleton.ForbidUseSkill && skillRender != null)
    {
        skillRender.UseSkill();
    }
}

/// <summary>
/// 使用武器技能
/// </summary>
private void UseWeaponSkill(int index)
{
    // The slot must be mapped and visible. The click handler is reused with null event data, which
    // it does not read.
    if (!m_posSkillItemRenders.ContainsKey(index) || !m_posSkillItemRenders[index].isShow)
        return;
    onWeaponSkillItemClick(m_skillGos[index], null);
}

/// <summary>
/// 武器觉醒后，pos1应该为觉醒技能，并能根据参数，替换原来位置的技能（0：第一个；1：第二个）
/// </summary>
private void OnUpdateWeaponSkill(int awakenWeaponId)
{
    // An ID of -1 hides the awaken skill. Otherwise Param is read as "skillId" or "skillId,pos",
    // and the slot is pos % 2.
    m_awakenWeaponId = awakenWeaponId;
    m_isShowWeaponSkill = false;
    int iSkillId = 0, iPos = 1;
    if(awakenWeaponId == -1)
    {
        OnHideAwakenSkill();
        return;
    }
    else
    {
        TDWeaponAwakenProp awakenData = ConfigManager.GetConfig<ConfigWeaponAwakenProp>().GetLine(m_awakenWeaponId);
        string[] weaponParam = awakenData.Param.Split(',');

        if (weaponParam.Length > 1)
        {
            // A parse failure leaves 0, so a bad pos gives slot 0 rather than the default 1. For
            // example, Param "12,3" gives skill 12 in slot 1.
            int.TryParse(weaponParam[0], out iSkillId);
            int.TryParse(weaponParam[1], out iPos);
        }
        else
        {
            int.TryParse(weaponParam[0], out iSkillId);
        }
        int iRealPos = iPos % 2;

        // The awaken render is created once, at 0.7 scale, and registered for click lookup. Later
        // calls only reuse it.
        if (m_awakenSkillRender == null)
        {
            m_awakenSkillRender = CreateAwakenSkillItem(m_weaponSkillTran, m_awakenSkillPos);
            m_awakenSkillRender.SetScale(Vector3.one * 0.7f);
            m_goAwakenSkill = m_awakenSkillRender.gameObject;
            m_skillGo2SkillRender[m_goAwakenSkill] = m_awakenSkillRender;
            m_awakenSkillRender.frozen = false;
        }

        bool bShow = isShowSkill(iSkillId);
        if (bShow)
        {
            // 显示技能
            if (m_posSkillItemRenders.ContainsKey(iRealPos))
            {
                SkillItemRender hideSkill = m_posSkillItemRenders[iRealPos];
                hideSkill.isShow = false;
                ExtendFuncHelper.TrySetActive(hideSkill.gameObject, false);
            }
            m_posSkillItemRenders[iRealPos] = m_awakenSkillRender;
            m_skillGos[iRealPos] = m_goAwakenSkill;

            // 设置技能数据
            m_awakenSkillRender.SetData(awakenData);
            ExtendFuncHelper.TrySetActive(m_goAwakenSkill, true);
            m_awakenSkillRender.isShow = true;
            // This flag lets ShowWeaponSkill change visibility only while an awaken skill is
            // actually placed.
            m_isShowWeaponSkill = true;
        }
        else
        {
            OnHideAwakenSkill();
        }
    }
}

private void OnHideAwakenSkill()
{
    // Does nothing if the awaken render was never created.
    if(m_awakenSkillRender != null)
    {
        // 恢复界面
        ExtendFuncHelper.TrySetActive(m_goAwakenSkill, false);
        m_awakenSkillRender.isShow = false;

        if (m_posSkillItemRenders.Count <= 0)
            return;
        // 若被替换到了某个位置，需恢复
        for (int i = 0; i < m_skillIdList.Count; i++)
        {
            // Slots with skill ID 0 are skipped. Only a slot still holding the awaken render gets
            // its pooled render back and shown again.
            if (m_skillIdList[i] == 0) continue;
            if(m_posSkillItemRenders[i] == m_awakenSkillRender)
            {
                // 将之前的技能替换回来
                SkillItemRender change = m_skillItemPoolList[i];
                m_posSkillItemRenders[i] = change;
                m_skillGos[i] = change.gameObject;
                change.isShow = true;
                ExtendFuncHelper.TrySetActive(change.gameObject, true);
            }
        }
    }
}

/// <summary>
/// 判断当前模式所有渠道下是否可用当前技能
/// </summary>
private bool isShowSkill(int skillId)
{
    bool bShow = false;
    // Skill 0 is never shown. A matching channel shows the skill regardless of game type.
    if(skillId != 0)
    {
        TDSKillInfo skillData = ConfigManager.GetConfig<ConfigSkill>().GetLine(skillId);
        // 判断该渠道,是否显示技能
        for (int i = 0; i < skillData.UnlimitedChannel.Length; i++)
        {
            if (skillData.UnlimitedChannel[i] == RoomModel.m_channel)
            {
                bShow = true;
                break;
            }
        }
        if (!bShow)
        {
            // 判断是否可用当前游戏模式
            if (skillData.UsableGameType == null || skillData.UsableGameType.Length == 0||
                (skillData.UsableGameType.Length == 1 && string.IsNullOrEmpty(skillData.UsableGameType[0])))
            {
                bShow = true;
            }
            else
            {
                for (int i = 0; i < skillData.UsableGameType.Length; i++)
                {
                    if (skillData.UsableGameType[i] == WorldManager.singleton.gameRuleLine.GameType)
                    {
                        bShow = true;
                        break;
                    }
                }
            }
        }
    }
    return bShow;
}

private void ShowWeaponSkill(bool isShow)
{
    // Visibility changes only while an awaken skill is placed, so hidden skills cannot be switched
    // back on here.
    if (null == m_awakenSkillRender || !m_isShowWeaponSkill)
        return;
    m_awakenSkillRender.isShow = isShow;
}

private void OnRefreshWeaponSkill(bool isFrozen)
{
    if (null == m_awakenSkillRender) return;

    // Re-applies the stored awaken ID and then sets frozen, so the new frozen value is the one
    // that holds. Before the render exists, this call does nothing.
    OnUpdateWeaponSkill(m_awakenWeaponId);
    m_awakenSkillRender.frozen = isFrozen;
}

public GameObject passiveSkill
{
    get { return m_goPassiveSkill; }
}

public GameObject passiveSkillText
{
    get { return m_goPassiveSkillText; }
}

#endregion

private void UpdateJoyAndAim()
{
}

private bool IsInJoyArea(Vector2 pos)
{
    // Any touch on the left half of the screen counts as joystick input. x exactly at the midline
    // falls on the right side.
    if (pos.x >= Screen.width / 2) return false;
    return true;
}

private bool IsInShootArea(Vector2 pos)
{
    Rect selfRect = m_parentRectTransform.rect;

    // The point is shifted to be relative to the parent rect's lower-left corner, and a 10-unit
    // band at each edge is rejected.
    pos.x = pos.x - selfRect.xMin;
    pos.y = pos.y - selfRect.yMin;

    if (pos.x < 10f|| pos.x > selfRect.width - 10f || pos.y < 10f || pos.y > selfRect.height - 10f)
    {
        return false;
    }

    foreach (Transform t in m_tran)
    {
        // Only active direct children other than "Aim" that have a Selectable or UGUIClickHandler
        // are tested. Children with stretched anchors are skipped.
        if (null == t || t.name == "Aim" || !t.gameObject.activeSelf) continue;

        if (null != t.GetComponent<Selectable>() || null != t.GetComponent<UGUIClickHandler>())
        {
            RectTransform rectTrans = t.GetComponent<RectTransform>();
            if (null == rectTrans || rectTrans.anchorMin != rectTrans.anchorMax)
            {
                continue;
            }
            Rect rect = rectTrans.rect;

            // The child's lower-left corner is its anchor fraction of the parent size, plus
            // anchoredPosition, plus rect.xMin. For example, width 1280, anchor 1, position -100
            // and xMin -50 give 1130. Touches from 1120 to 1240 are then claimed by that control.
            float x = selfRect.width * rectTrans.anchorMin.x + rectTrans.anchoredPosition.x + rect.xMin;
            float y = selfRect.height * rectTrans.anchorMin.y + rectTrans.anchoredPosition.y + rect.yMin;

            if (pos.x > x - 10f && pos.x < (x + rect.width + 10f) && pos.y > y - 10f && pos.y < (y + rect.height + 10f))
            {
                return false;
            }
        }
    }

    return true;
}

private void SetJoyPos(Vector2 loaclPos, bool bReset = false)
{
    if (bReset)
    {
        // Reset turns slow movement off, returns the stick to its origin, zeroes the move
        // direction and hides the cross and triangle.
        GameDispatcher.Dispatch<bool>(GameEvent.INPUT_MOVE_SLOW, false);
        m_goJoystick.GetComponent<RectTransform>().anchoredPosition = m_kOrigStickPos;
        m_moveDir = Vector2.zero;
        ShowJoyCrossAndTriangle(false);
        return;
    }
    
    ShowJoyCrossAndTriangle(true);
    // 准备数据
    float posX = loaclPos.x;
    float posY = loaclPos.y;
    // Squared distances are compared with m_fMaxJoyDisPow and m_fSlowJoyDisPow, so no square root
    // is needed for the test.
    float dSqrMag = Mathf.Pow(posX - m_kOrigStickPos.x, 2) + Mathf.Pow(posY - m_kOrigStickPos.y, 2);

    // 移动Stick
    Vector2 anchorPos;
    if (dSqrMag < m_fMaxJoyDisPow)
    {
        // The expression reduces to loaclPos itself, so inside the limit the stick follows the
        // finger exactly.
        anchorPos = new Vector2(m_kOrigStickPos.x + posX - m_kOrigStickPos.x, m_kOrigStickPos.y + posY - m_kOrigStickPos.y);
        m_goJoystick.GetComponent<RectTransform>().anchoredPosition = anchorPos;

        if (dSqrMag < m_fSlowJoyDisPow)
        {
            GameDispatcher.Dispatch<bool>(GameEvent.INPUT_MOVE_SLOW, true);
        }
        else
        {
            GameDispatcher.Dispatch<bool>(GameEvent.INPUT_MOVE_SLOW, false);
        }
    }
    else
    {
        GameDispatcher.Dispatch<bool>(GameEvent.INPUT_MOVE_SLOW, false);
        // 计算与初始点的角度来定座标
        float angle = Mathf.Atan2(posY - m_kOrigStickPos.y, posX - m_kOrigStickPos.x);
        // Beyond the limit the stick is clamped onto a circle of radius m_fMaxJoyDis at the same
        // angle. For example, with origin (0,0), limit 100 and touch (300,400), it lands at
        // (60,80).
        anchorPos = new Vector3(m_kOrigStickPos.x + Mathf.Cos(angle) * m_fMaxJoyDis, m_kOrigStickPos.y + Mathf.Sin(angle) * m_fMaxJoyDis);
        m_goJoystick.GetComponent<RectTransform>().anchoredPosition = anchorPos;
    }
    float fDis = Mathf.Sqrt(Mathf.Pow(anchorPos.x - m_kOrigStickPos.x, 2) + Mathf.Pow(anchorPos.y - m_kOrigStickPos.y, 2));
    // The move direction is the unit stick offset, with screen x mapped to world x and screen y to
    // world z. The y component is not touched here.
    m_moveDir.x = (anchorPos.x - m_kOrigStickPos.x) / fDis;
    m_moveDir.z = (anchorPos.y - m_kOrigStickPos.y) / fDis;

    if(isNewShootUI)
    {
        // Vector2.Angle only spans 0 to 180, so it is mirrored to 360 minus itself for negative y.
        // The triangle is then rotated by that angle less 45 degrees.
        float angle = Vector2.Angle(new Vector2(1, 0), loaclPos);
        angle = loaclPos.y > 0 ? angle : 360 - angle;
        m_goJoystickTriangle.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, angle - 45);
    }
}

private void ShowJoyCrossAndTriangle(bool isShow)
{
    if(isNewShootUI)
    {
        ExtendFuncHelper.TrySetActive(m_goJoystickCross, isShow);
        ExtendFuncHelper.TrySetActive(m_goJoystickTriangle, isShow);
    }
}

public Vector3 GetMoveDir()
{
    // Returns a fresh vector so callers cannot change m_moveDir through it.
    return new Vector3(m_moveDir.x, m_moveDir.y, m_moveDir.z);
}

public bool IsOperation()
{
    // A finger ID of -1 means no finger is tracked, so any tracked finger or player movement
    // counts as operation.
    bool ret = m_iAimFingerId != -1 || m_iJoyFingerId != -1 || MainPlayer.singleton.status.move;

    return ret;
}

public bool CanShoot(Vector2 curPos)
{
    Vector2 snapPos = m_rtAim.anchoredPosition;
    // curPos must be in the same anchored coordinates as the aim. The check compares squared
    // distance against m_fMaxShootDisPow.
    return (curPos - snapPos).sqrMagnitude < m_fMaxShootDisPow;
}

private bool IsGrenadeVisible()
{
    // The grenade button needs weapon mode, a nonzero grenade parameter, a non-guide level, a
    // non-king rule and a grenade on the player.
    if ((m_mode & BattleViewMode.MODE_WEAPON) == 0) return false;
    if (GlobalBattleParams.singleton.GetBattleParam(GlobalBattleParams.KEY_GRENDADE) == 0)
        return false;

    if (WorldManager.singleton.CheckGameTags(WorldManager.GUIDE_LEVEL))
        return false;
    if (WorldManager.singleton.gameRule == GameConst.GAME_RULE_KING_SOLO || WorldManager.singleton.gameRule == GameConst.GAME_RULE_KING_CAMP)
        return false;

    if (MainPlayer.singleton == null || !MainPlayer.singleton.serverData.hasGrenade) return false;
    return true;
}

private bool IsFlashBombVisible()
{
    // Follows the grenade checks except that no battle parameter is read.
    if ((m_mode & BattleViewMode.MODE_WEAPON) == 0) return false;

    if (WorldManager.singleton.CheckGameTags(WorldManager.GUIDE_LEVEL))
        return false;

    if (WorldManager.singleton.gameRule == GameConst.GAME_RULE_KING_SOLO || WorldManager.singleton.gameRule == GameConst.GAME_RULE_KING_CAMP)
        return false;

    if (MainPlayer.singleton == null || !MainPlayer.singleton.serverData.hasFlashBomb) return false;

    return true;
}
#region 辅助函数

private void UpdateBeHit()
{
    // Runs every frame. Alpha is remaining time over BE_HIT_TIME, so halfway through the flash
    // alpha is 0.5, and the timer clamps at 0 with alpha 0.
    m_redObj.m_fTime -= Time.deltaTime;
    if (m_redObj.m_fTime < 0)
    {
        m_redObj.m_fTime = 0;
        Color color = m_redObj.m_imgRed.color;
        color.a = 0f;
        m_redObj.m_imgRed.color = color;
    }
    else
    {
        Color color = m_redObj.m_imgRed.color;
        color.a = m_redObj.m_fTime / BE_HIT_TIME;
        m_redObj.m_imgRed.color = color;
    }

    if (m_lstBeHitObjs.Count > 0)
    {
        // Walking backwards lets RemoveAt drop entries without skipping the next one.
        for (int i = m_lstBeHitObjs.Count - 1; i >= 0; i--)
        {
            BeHitObj beHitObj = m_lstBeHitObjs[i];
            if (!beHitObj.Active())
            {
                beHitObj.Destory();
                m_lstBeHitObjs.RemoveAt(i);
            }
        }
    }
}

private void OnSwitchFreeView()
{
    // Shown only if currently hidden, and only when isShowUIExcPC is true.
    if (!m_goJoyback.activeSelf)
        ExtendFuncHelper.TrySetActive(m_goJoyback, isShowUIExcPC);
}

private void OnSwitchPersonView()
{
    if (m_goJoyback.activeSelf)
        ExtendFuncHelper.TrySetActive(m_goJoyback, false);
}

private void ResetWatchType()
{
    m_watchType = 0;
}

private void Toc_fight_praise(toc_fight_praise data)
{
    string playerName;
    // There are three cases: the main player gave the praise, received it, or neither. Givers are
    // looked up by player ID and receivers by pid.
    if (data.from == MainPlayer.singleton.PlayerId)
    {
        playerName = WorldManager.singleton.GetPlayerByPid(data.pid).serverData.name;
        TipsManager.Instance.showTips("Вы лайкнули " + playerName);
    }
    else if (data.pid == MainPlayer.singleton.serverData.pid)
    {
        playerName = WorldManager.singleton.GetPlayerById(data.from).serverData.name;
        TipsManager.Instance.showTips(playerName + " лайкает вас");
    }
    else
    {
        string playerFrom = WorldManager.singleton.GetPlayerById(data.from).serverData.name;
        playerName = WorldManager.singleton.GetPlayerByPid(data.pid).serverData.name;
        TipsManager.Instance.showTips(playerFrom + " лайкнул " + playerName);
    }
    // The count shown is for m_iSelectedPlayerID, which may differ from the praised player.
    UpdatePraise();
}

private void UpdatePraise()
{
    m_gjobnum.text = WorldManager.singleton.GetPraise(m_iSelectedPlayerID).ToString();
}

public void updateHideState(bool bo)
{
    // Runs only under the hide rule. Later calls override earlier ones, so the order of these
    // steps decides the final state.
    if (WorldManager.singleton.gameRule != GameConst.GAME_RULE_HIDE) return;
    m_rollershow = !bo;

    ExtendFuncHelper.TrySetActive(m_bagview, bo);
    ExtendFuncHelper.TrySetActive(m_goAim, bo  && isShowUIExcPC);
    // The joystick background also needs m_joystickMoveType to equal 0.1f.
    ExtendFuncHelper.TrySetActive(m_goJoyback, bo && isShowUIExcPC && m_joystickMoveType == 0.1f);
    ExtendFuncHelper.TrySetActive(m_Jump, bo && isShowUIExcPC);
    ExtendFuncHelper.TrySetActive(m_switch, bo);

    // The bag and bag view end up hidden whatever bo is, overriding the earlier set.
    ExtendFuncHelper.TrySetActive(m_bag.gameObject, false);
    ExtendFuncHelper.TrySetActive(m_bagview.gameObject, false);
    ExtendFuncHelper.TrySetActive(m_goLeftJump, bo && isShowUIExcPC);
    ExtendFuncHelper.TrySetActive(m_Squat, bo && isShowUIExcPC);

    if (MainPlayer.singleton != null)
    {
        // A dead or hidden-view player loses aim and jump buttons. The joystick stays only while
        // free view is running.
        if (MainPlayer.singleton.IsHideView || MainPlayer.singleton.isDead)
        {
            ExtendFuncHelper.TrySetActive(m_goAim, false);
            if (FreeViewPlayer.singleton == null || !FreeViewPlayer.singleton.isRuning)
                ExtendFuncHelper.TrySetActive(m_goJoyback, false);
            else
                ExtendFuncHelper.TrySetActive(m_goJoyback, isShowUIExcPC && m_joystickMoveType == 0.1f);
            ExtendFuncHelper.TrySetActive(m_goLeftJump, false);
            ExtendFuncHelper.TrySetActive(m_Jump, false);
        }

        if (bo)
        {
            // With controls shown, the switch button appears only for a living Camp 4 player who
            // is frozen.
            if (MainPlayer.singleton.Camp == 4 && !MainPlayer.singleton.isDead)
            {
                if (MainPlayer.singleton.IsFrezee)
                    ExtendFuncHelper.TrySetActive(m_switch, true);
                else
                    ExtendFuncHelper.TrySetActive(m_switch, false);
            }
            else
            {
                ExtendFuncHelper.TrySetActive(m_switch, false);
            }
        }

        if (MainPlayer.singleton.isDead || MainPlayer.singleton.IsHideView)
        {
            ExtendFuncHelper.TrySetActive(m_Squat, false);
            // Dead or hidden-view players see the crosshair if the watched player is not Camp 4
            // and the view is first person. If the watched player is Camp 4, it is hidden.
            if (WorldManager.singleton.curPlayer != null && WorldManager.singleton.curPlayer.Camp == 4)
            {
                SetCrossHairVisible(false);
            }
            else if (watchType == 1)
            {
                SetCrossHairVisible(true);
            }
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_Squat, isShowUIExcPC);
            // Living players see the crosshair only if the current player is not Camp 4 and free
            // view exists but is not running.
            if (WorldManager.singleton.curPlayer != null && WorldManager.singleton.curPlayer.Camp != 4 
                && FreeViewPlayer.singleton != null && !FreeViewPlayer.singleton.isRuning)
                SetCrossHairVisible(true);
            else
                SetCrossHairVisible(false);
        }
    }

    // A nonzero jump parameter hides the left jump button last, overriding every step above.
    if ((int)GlobalBattleParams.singleton.GetBattleParam(GlobalBattleParams.KEY_JUMP) != 0)
    {
        ExtendFuncHelper.TrySetActive(m_goLeftJump, false);
    }
}

private void Toc_fight_round_best(toc_fight_round_best data)
{
    string t = "";
    ConfigTitle configTitle = ConfigManager.GetConfig<ConfigTitle>();
    for (int i = 0; i < data.round_bests.Length; ++i)
    {
        ConfigTitleLine titleLine = configTitle.GetLine(data.round_bests[i].title);
        // Each entry becomes "title:name  +score" on its own line, using the configured title name
        // when found and the raw title otherwise.
        string c = (titleLine != null ? titleLine.Name : data.round_bests[i].title) + ":" +
            data.round_bests[i].name + "  +" + data.round_bests[i].score;
        t += (c + "\n");
    }
        
    ExtendFuncHelper.TrySetActive(m_paneltitle.gameObject, true);
    m_title.text = t;        
}
#endregion
}
