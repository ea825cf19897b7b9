/*
 * Drives the mode-specific parts of the battle HUD: the bow charge circle, the jetpack gauge fade,
 * the gundam layout, a collapsible battle tip, and context action buttons for revive, buying,
 * rescue and bomb placing. Buttons and their child images are created lazily through UIHelper
 * calls that take the field by ref, so the first call builds the object and later calls mostly
 * toggle it. Showing an action button stores its click handler in pcShortCutKeyECallBack, and the
 * click handlers clear that field again. On pc or web, when the E key is auto-defined, the buttons
 * load PC_ sprite variants. The tip has two linked pieces: clicking the small button opens the
 * panel, clicking the panel slides it out, and the end of that tween shows the small button again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public partial class PanelBattle : BasePanel
{
    /// <summary>
    /// Shrinks the bow charge circle as charge time passes, but only while powerOn is set, the
    /// circle's x scale is not negative, a charge start time is recorded and the weapon is a bow.
    /// For example, with MaxPowerOnTime 2 and 0.5 seconds since powerOnStartTime, the fraction is
    /// 0.25, so the x and y scale become 0.75 while z stays 1.
    /// </summary>
    private void BowCrossDeal()
    {
        if (MainPlayer.singleton != null && MainPlayer.singleton.curWeapon != null)
        {
            //显示力量叉
            if (powerOn && bowCircle.transform.localScale.x >= 0 &&
                MainPlayer.singleton.powerOnStartTime != 0 )
            {
                if (MainPlayer.singleton.curWeapon.isBow)
                {
                    float timerTmp = Time.timeSinceLevelLoad - MainPlayer.singleton.powerOnStartTime;
                    // The fraction is elapsed seconds divided by MaxPowerOnTime, so it reaches 1
                    // exactly when the full charge time has passed.
                    float scaleNumTmp = 1.0f / MainPlayer.singleton.curWeapon.weaponConfigLine.MaxPowerOnTime * timerTmp;
                    tranbowCircle.localScale = new Vector3(1.0f, 1.0f, 1.0f) - new Vector3(scaleNumTmp, scaleNumTmp, 0);
                    // Past full charge the subtraction goes negative. This clamps x and y to 0 and
                    // keeps z at 1, so the circle collapses to a point instead of flipping.
                    if (tranbowCircle.localScale.x <= 0) { tranbowCircle.localScale = new Vector3(0, 0, 1.0f); }
                    ExtendFuncHelper.TrySetActive(bowCircle, true);
                }
            }
            else if (!powerOn || MainPlayer.singleton.curWeapon.isBow)
            {
                tranbowCircle.localScale = Vector3.one;
                ExtendFuncHelper.TrySetActive(bowCircle, false);
            }
        }
        else
        {
            // With no player or no weapon, the circle is restored to full size and hidden, so the
            // next charge starts from scale 1.
            tranbowCircle.localScale = Vector3.one;
            ExtendFuncHelper.TrySetActive(bowCircle, false);
        }
    }
    private void UpdateJetPack()
    {
        // Runs only for a main player who can fly; otherwise the gauge keeps its last fill and
        // alpha.
        if (MainPlayer.singleton != null)
        {
            if (MainPlayer.singleton.canFly)
            {
                // Fill is the skill's nowPower divided by maxPower, so the white bar shows how
                // much power remains.
                JetWhite.fillAmount = MainPlayer.singleton.skillMgr.flm.nowPower / MainPlayer.singleton.skillMgr.flm.maxPower;
                // Fading in adds 0.1 alpha per call, so a fully transparent gauge appears in about
                // 10 calls. No fade runs while isGunDam is set.
                if (jetfadein && MainPlayer.singleton != null && !MainPlayer.singleton.isGunDam)
                {
                    if (JetRed.color.a < 1) { JetRed.color = JetRed.color + new Color(0, 0, 0, 0.1f); }
                    if (JetBg.color.a < 1) { JetBg.color = JetBg.color + new Color(0, 0, 0, 0.1f); }
                    if (JetWhite.color.a < 1) { JetWhite.color = JetWhite.color + new Color(0, 0, 0, 0.1f); }
                }

                // Fading out removes only 0.01 alpha per call, so it takes about 100 calls, ten
                // times slower than fading in. Each image's alpha is checked on its own.
                if (jetfadeout && MainPlayer.singleton != null && !MainPlayer.singleton.isGunDam)
                {
                    if (JetRed.color.a > 0) { JetRed.color = JetRed.color - new Color(0, 0, 0, 0.01f); }
                    if (JetBg.color.a > 0) { JetBg.color = JetBg.color - new Color(0, 0, 0, 0.01f); }
                    if (JetWhite.color.a > 0) { JetWhite.color = JetWhite.color - new Color(0, 0, 0, 0.01f); }
                }
            }
        }
    }

    void OnBtnSwitchHeroClick(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Opens the super-hero panel on the Chat layer only in super-hero mode; in any other mode
        // the click does nothing.
        if (WorldManager.singleton.isSuperHero)
        {
            UIManager.PopPanel<PanelSuperOw>(null, false, null, LayerType.Chat, 0.75f);
        }
    }

    //gundam状态处理
    public void FixGundamModeUI(bool isGandam = false)
    {
        // Passing true hides the squat, sub-info, gun list, reload, auto-switch and grenade
        // widgets; passing false shows them again. Only the sub-info and gun list are
        // null-checked.
        ExtendFuncHelper.TrySetActive(m_Squat, !isGandam);

        if (m_BattleSubInfo != null)
            ExtendFuncHelper.TrySetActive(m_BattleSubInfo.gameObject, !isGandam);

        if (m_goGunList != null)
            ExtendFuncHelper.TrySetActive(m_goGunList.gameObject, !isGandam);

        ExtendFuncHelper.TrySetActive(m_LoadBullet.gameObject, !isGandam);
        ExtendFuncHelper.TrySetActive(m_goAutoSwitchGun, !isGandam);
        ExtendFuncHelper.TrySetActive(m_goGrenade, !isGandam);
    }

    /// <summary>
    /// Toggles the gundam overlay and its four edge pieces, and hides the sub-info, gun list and
    /// auto-switch while it is on. On entry it also disables the bag component and hides the bag
    /// view; leaving with false does not turn them back on here.
    /// </summary>
    public void ShowGundamStart(bool isGandam = false)
    {
        ExtendFuncHelper.TrySetActive(GundamGo, isGandam);
        ExtendFuncHelper.TrySetActive(gundamLeft, isGandam);
        ExtendFuncHelper.TrySetActive(gundamRight, isGandam);
        ExtendFuncHelper.TrySetActive(gundamUp, isGandam);
        ExtendFuncHelper.TrySetActive(gundamDown, isGandam);


        if (m_BattleSubInfo != null)
            ExtendFuncHelper.TrySetActive(m_BattleSubInfo.gameObject, !isGandam);

        if (m_goGunList != null)
            ExtendFuncHelper.TrySetActive(m_goGunList.gameObject, !isGandam);

        ExtendFuncHelper.TrySetActive(m_goAutoSwitchGun, !isGandam);

        if (isGandam)
        {
            // Each piece is put back at its stored start position first, so every entry animates
            // from the same place even if an earlier tween was left part-way.
            gundamLeft.transform.localPosition = LeftVec;
            gundamRight.transform.localPosition = RightVec;
            gundamUp.transform.localPosition = UpVec;
            gundamDown.transform.localPosition = DownVec;
            // All four tweens last 1 second. Left moves right by 285 and right moves left by 285.
            // Up moves down by its own RectTransform height and down moves up by its height, so
            // all four slide inward.
            TweenPosition.Begin(gundamLeft, 1, gundamLeft.transform.localPosition + new Vector3(285.0f, 0.0f, 0.0f));
            TweenPosition.Begin(gundamRight, 1, gundamRight.transform.localPosition - new Vector3(285.0f, 0.0f, 0.0f));
            TweenPosition.Begin(gundamUp, 1, gundamUp.transform.localPosition - new Vector3(0.0f, ExtendFuncHelper.GetRectTransform(gundamUp).sizeDelta.y, 0.0f));
            TweenPosition.Begin(gundamDown, 1, gundamDown.transform.localPosition + new Vector3(0.0f, ExtendFuncHelper.GetRectTransform(gundamDown).sizeDelta.y, 0.0f));
            m_bag.enabled = false;
            ExtendFuncHelper.TrySetActive(m_bagview, false);
        }
    }
    public UIBattleSubInfo GetUIBattleSubInfo() { return m_BattleSubInfo; }

    #region 通用
    /// <summary>
    /// Static handler for a failed-attack message. It reacts in two cases: the main player is the
    /// attacker and a zombie, or the main player is the target and a human.
    /// </summary>
    private static void Toc_fight_attack_failed(toc_fight_attack_failed proto)
    {
        if (MainPlayer.singleton == null)
        {
            return;
        }

        // When the main player is the zombie attacker, it dispatches the ui_ganranshibai event and
        // logs. The return stops the target branch from also running when the ids match.
        if (MainPlayer.singleton.PlayerId == proto.from_id && MainPlayer.singleton.isZombie)
        {
            GameDispatcher.Dispatch("ui_ganranshibai");
            Logger.Warning("攻击失效");
            return;
        }

        if (MainPlayer.singleton.PlayerId == proto.actor_id && MainPlayer.singleton.isHuman)
        {
            // The tip is shown only to a human main player who was the target of the failed
            // attack.
            TipsManager.Instance.showTips("Биозащита повреждена, заражения нет");
            Logger.Warning("护盾消失");
        }
    }

    private void Toc_player_notice(toc_player_notice data)
    {
        // Only notice type 4 reaches the TV display; every other type is ignored here.
        if (data.type == 4)
        {
            UIManager.ShowTv(data.msg);
        }
    }
    #endregion
    #region 战斗文字跑马灯提示

    /// <summary>
    /// Toggles the expanded tip's button and text together. It always collapses the small tip
    /// button when one exists, whatever isShow is.
    /// </summary>
    public  void ShowBattleTip(bool isShow = true)
    {
        if (m_goBattleTipPanelBtn != null)
            ExtendFuncHelper.TrySetActive(m_goBattleTipPanelBtn, isShow);
        if (m_goBattleTipPanelTxt != null)
            ExtendFuncHelper.TrySetActive(m_goBattleTipPanelTxt, isShow);

        if (m_goBattleTipBtn != null)
            ShowBattleTipBtn(false);
    }

    public  void ShowBattleTipBtn(bool isShow = true)
    {
        // Layout is built only when the small button does not exist yet: anchored right-middle, 30
        // by 30. On later calls it passes null, so the existing layout is kept.
        RectTransformProp rectProp = m_goBattleTipBtn == null ? new RectTransformProp() { pivot = UIHelper.ONE_X_HALF_Y_VEC, max = UIHelper.ONE_X_HALF_Y_VEC, min = UIHelper.ONE_X_HALF_Y_VEC, size = new Vector2(30, 30) } : null;
        UIHelper.ShowBtn(ref m_goBattleTipBtn, "BattleTipClickBtn", new Vector2(0, -40), OnClickBattleTipBtn, isShow, rectProp, m_tran);
        // The arrow and background are created once as children of the button. After that they
        // follow the button's active state instead of being toggled one by one.
        if (m_goBattleTipImg == null && m_goBattleTipBtn != null)
        {
            // rectProp is null when the button already existed before this call, so a fresh one is
            // made, reset and rotated 180 degrees for the arrow.
            if (rectProp == null) rectProp = new RectTransformProp();
            rectProp.reset();
            rectProp.rotation = new Vector3(0, 0, 180);
            UIHelper.ShowSprite(ref m_goBattleTipImg, "Img", "Battle", "jiantou", Vector2.zero, isShow, rectProp, m_goBattleTipBtn.transform);
        }
        if (m_goBattleTipBG == null && m_goBattleTipBtn != null)
        {
            UIHelper.ShowSprite(ref m_goBattleTipBG, "Bg", "Battle", "dikuang", Vector2.zero, isShow, null, m_goBattleTipBtn.transform);
        }
    }

    private void OnClickBattleTipBtn(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Swaps the small button for the full panel and fills it with the text stored by
        // ShowBattleTipMsg.
        ShowBattleTipBtn(false);
        ShowBattleTipPanel(true, true, m_strBattleTipTxt);
    }

    /// <summary>
    /// A textSize of -1 keeps the previous width in m_BattleTipTextSize; any other value replaces
    /// it and is also the slide distance used by TweenPanel. The panel button is only created or
    /// shown here when isShow is true; when hiding, it is TweenPanel's finish callback that
    /// deactivates it.
    /// </summary>
    public  void ShowBattleTipPanel(bool isShow = true, bool isTween = true, string msg = "", int textSize = -1)
    {
        if (textSize != -1) m_BattleTipTextSize = textSize;

        // rectProp is non-null only on the call that first creates the panel button, so the sizing
        // steps below take effect only at creation.
        RectTransformProp rectProp = m_goBattleTipPanelBtn == null ? new RectTransformProp() { pivot = UIHelper.ONE_X_HALF_Y_VEC, max = UIHelper.ONE_X_HALF_Y_VEC, min = UIHelper.ONE_X_HALF_Y_VEC, size = new Vector2(30, 30) } : null;
        if (isShow)
        {
            UIHelper.ShowBtn(ref m_goBattleTipPanelBtn, "BattleTipClickPanelBtn", new Vector2(0, -40), OnClickBattleTipPanelBtn, isShow, rectProp, m_tran);
        }

        if (m_goBattleTipPanelImg == null && m_goBattleTipPanelBtn != null)
        {
            UIHelper.ShowSprite(ref m_goBattleTipPanelImg, "Img", "Battle", "jiantou", Vector2.zero, isShow, null, m_goBattleTipPanelBtn.transform);
        }
        if (m_goBattleTipPanelBtn != null)
        {
            TextProp textProp = null;
            if (rectProp != null) rectProp.size = new Vector2(m_BattleTipTextSize, 30);
            if (m_goBattleTipPanelTxt == null)
            {
                // Text properties are built only when the text object is first made. The colour
                // divides 255, 210, 128, 255 by 255, which gives about (1, 0.82, 0.5, 1).
                textProp = new TextProp()
                {
                    rect = rectProp,
                    fontSize = 20,
                    anchor = TextAnchor.MiddleLeft,
                    color = new Color(255, 210, 128, 255) / 255f,
                    horizontalWrap = HorizontalWrapMode.Wrap
                };
            }
            Text txt = UIHelper.ShowText(ref m_goBattleTipPanelTxt, msg, isShow, new Vector2(-24, 0), textProp, m_goBattleTipPanelBtn.transform);

            if (rectProp != null && txt != null)
                rectProp.size = new Vector2(m_BattleTipTextSize + 8 + 24, txt.preferredHeight + 10);
            UIHelper.ShowSprite(ref m_goBattleTipPanelBG, "Bg", "Battle", "dikuang", Vector2.zero, isShow, rectProp, m_goBattleTipPanelBtn.transform, false, Image.Type.Sliced, Image.FillMethod.Horizontal);

            // Moving the background to the first sibling makes it draw behind the arrow and the
            // text, which were added earlier.
            ExtendFuncHelper.GetRectTransform(m_goBattleTipPanelBG).SetAsFirstSibling();
        }

        TweenPanel(isShow, isTween);
    }

    /// <summary>
    /// Slides the panel button horizontally by m_BattleTipTextSize over 0.15 seconds. When isEnable
    /// is false it returns early only if no tween exists yet; otherwise it disables the tween and
    /// carries on.
    /// </summary>
    private  void TweenPanel(bool isShow, bool isEnable)
    {
        if (!isEnable)
        {
            if (m_BattleTweenPos == null)
                return;
            m_BattleTweenPos.enabled = false;
        }

        if (m_BattleTweenPos == null && m_goBattleTipPanelBtn != null)
        {
            // The tween is created once, disabled straight away, and reused for every later show
            // and hide.
            m_BattleTweenPos = TweenPosition.Begin(m_goBattleTipPanelBtn, 0.15f, Vector3.zero);
            m_BattleTweenPos.enabled = false;
        }

        if (m_BattleTweenPos == null || m_goBattleTipPanelBtn == null)
            return;

        // The start position is kept so the finish callback can put the button back, and every run
        // measures from the same spot.
        Vector3 originPos = m_goBattleTipPanelBtn.transform.localPosition;
        Vector3 pos = m_goBattleTipPanelBtn.transform.localPosition;
        Vector3 fromVec = Vector3.zero;
        Vector3 toVec = Vector3.zero;

        // Showing slides in from the right to the current spot; hiding slides out to the right.
        // With x 0 and width 300, show goes from 300 to 0 and hide goes from 0 to 300.
        if (isShow)
        {
            toVec = pos;
            pos.x = pos.x + m_BattleTipTextSize;
            fromVec = pos;
        }
        else
        {
            fromVec = pos;
            pos.x = pos.x + m_BattleTipTextSize;
            toVec = pos;
        }

        // Resetting before setting from and to makes the replay start at the new from value, not
        // where the last run stopped.
        m_BattleTweenPos.ResetToBeginning();
        m_BattleTweenPos.from = fromVec;
        m_BattleTweenPos.to = toVec;
        // After the slide, the button's active state is set to isShow and its position is
        // restored. After a hide, the small button is shown again.
        m_BattleTweenPos.SetOnFinished(() =>
        {
            ExtendFuncHelper.TrySetActive(m_goBattleTipPanelBtn, isShow);
            m_goBattleTipPanelBtn.transform.localPosition = originPos;
            if (!isShow)
            {
                ShowBattleTipBtn(true);
            }

        });

        m_BattleTweenPos.enabled = true;
        m_BattleTweenPos.Play(true);
    }
    public  void ShowBattleTipMsg(string msg)
    {
        // The text is stored even when no panel exists yet, so the next panel opening from the
        // small button shows it.
        m_strBattleTipTxt = msg;
        if (m_goBattleTipPanelTxt != null)
        {
            m_goBattleTipPanelTxt.GetComponent<Text>().text = msg;
        }
    }

    private void OnClickBattleTipPanelBtn(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Starts the slide-out; the tween's finish callback then brings the small button back.
        ShowBattleTipPanel(false);
    }

    #endregion 战斗文字跑马灯提示
    #region 复活相关

    public  void ShowReviveBtn(bool isShow = true)
    {
        // On pc or web with the E key auto-defined, the PC sprite is used. Unlike the buy, rescue
        // and bomb buttons, this one does not set pcShortCutKeyECallBack.
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            if (GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_E_DOWN"))
            {
                UIHelper.ShowBtn(ref m_goRevive, "ReviveBtn", "Survival", "PC_revive_btn", new Vector2(270, -115), OnClickReviveBtn, isShow, null, m_tran);
                return;
            }
        }
        UIHelper.ShowBtn(ref m_goRevive, "ReviveBtn", "Survival", "revive_btn", new Vector2(270, -115), OnClickReviveBtn, isShow, null, m_tran);
    }

    private void OnClickReviveBtn(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Acts only in survival-type modes. A dead main player requests a revive for their own id,
        // and a living one calls OnClickCuteBtn instead.
        if (WorldManager.singleton.isSurvivalTypeModeOpen)
        {
            if (SurvivalBehavior.singleton == null)
            {
                return;
            }
            if (!MainPlayer.singleton.isAlive)
            {
                SurvivalBehavior.singleton.OnClickReviveBtn(MainPlayer.singleton.PlayerId);
            }
            else 
            {
                SurvivalBehavior.singleton.OnClickCuteBtn();
            }
        }
    }

    #endregion 复活相关
    #region 活动购买相关
    /// <summary>
    /// 购买相关
    /// </summary>
    /// <param name="isShow"></param>
    public  void ShowBuyBuffBtn(bool isShow = true)
    {
        // Showing sets the E-key handler to the buff purchase. Hiding closes whichever buff panel
        // is open, Dota boss buff or normal buff, but leaves the handler set.
        if (isShow)
        {
            pcShortCutKeyECallBack = OnClickBuyBuffBtn;
        }
        else 
        {
            if (WorldManager.singleton.isDotaModeOpen)
            {
                if (UIManager.IsOpen<PanelBuyDotaBossBuff>())
                {
                    UIManager.GetPanel<PanelBuyDotaBossBuff>().HidePanel();
                }
            }
            else 
            {
                if (UIManager.IsOpen<PanelBuyBuff>())
                {
                    UIManager.GetPanel<PanelBuyBuff>().HidePanel();
                }
            }
        }
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            if (GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_E_DOWN"))
            {
                UIHelper.ShowBtn(ref m_goBuyBuff, "BuyBuffBtn", "Survival", "PC_buff2", new Vector2(-200, 0), OnClickBuyBuffBtn, isShow, null, m_tran);
                return;
            }
        }
        UIHelper.ShowBtn(ref m_goBuyBuff, "BuyBuffBtn", "Survival", "buff2", new Vector2(-200, 0), OnClickBuyBuffBtn, isShow, null, m_tran);
    }
    public bool isShowingBuyBuff()
    {
        // True only when the button exists and is active itself; activeSelf does not look at
        // parent objects.
        if (null != m_goBuyBuff && m_goBuyBuff.activeSelf)
        { 
            return true; 
        }
        return false; 
    }
    private void OnClickBuyBuffBtn(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The handler is cleared first. The click then toggles the buff panel for the current
        // mode: an open one is hidden, otherwise it pops on the POP layer.
        pcShortCutKeyECallBack = null;
        if (WorldManager.singleton.isDotaModeOpen)
        {
            if (UIManager.IsOpen<PanelBuyDotaBossBuff>())
            {
                UIManager.GetPanel<PanelBuyDotaBossBuff>().HidePanel();
                return;
            }
            UIManager.PopPanel<PanelBuyDotaBossBuff>(null, false, null, LayerType.POP, 0.75f);
        }
        else
        {
            if (UIManager.IsOpen<PanelBuyBuff>())
            {
                UIManager.GetPanel<PanelBuyBuff>().HidePanel();
                return;
            }
            UIManager.PopPanel<PanelBuyBuff>(null, false, null, LayerType.POP, 0.75f);
        }
    }

    public  void ShowBuyGunBtn(bool isShow = true)
    {
        // Same pattern as the buff button: showing sets the E-key handler, and hiding closes an
        // open battle shop without clearing the handler.
        if (isShow)
        {
            pcShortCutKeyECallBack = OnClickBuyGunBtn;
        }else{
            if (UIManager.IsOpen<PanelBattleShop>())
            {
                UIManager.GetPanel<PanelBattleShop>().HidePanel();
            }
        }
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            if (GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_E_DOWN"))
            {
                UIHelper.ShowBtn(ref m_goBuyGun, "BuyGunBtn", "Survival", "PC_gun2", new Vector2(-200, 0), OnClickBuyGunBtn, isShow, null, m_tran);
                return;
            }
        }
        UIHelper.ShowBtn(ref m_goBuyGun, "BuyGunBtn", "Survival", "gun2", new Vector2(-200, 0), OnClickBuyGunBtn, isShow, null, m_tran);
    }

    private void OnClickBuyGunBtn(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        pcShortCutKeyECallBack = null;

        // With no player, no server data, or an actor_type of 100, buying is refused with a tip;
        // the E-key handler has already been cleared.
        if (MainPlayer.singleton == null || MainPlayer.singleton.serverData == null || MainPlayer.singleton.serverData.actor_type == 100)
        {
            TipsManager.Instance.showTips("Для него нет покупки не поддерж.");
            return;
        }
        
        // The same click closes an open shop and opens a closed one.
        if (UIManager.IsOpen<PanelBattleShop>())
        {
            UIManager.GetPanel<PanelBattleShop>().HidePanel();
            return;
        }
        UIManager.PopPanel<PanelBattleShop>(null, false, null, LayerType.POP, 0.75f);
    }

    /// <summary>
    /// Unlike the other buy buttons, there is no early return, so the price label below is still
    /// set up on every path.
    /// </summary>
    public void ShowBuyBulletBtn(bool isShow = true) 
    {
        if (isShow)
        {
            pcShortCutKeyECallBack = OnClickBuyBulletBtn;
        }
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            if (GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_E_DOWN"))
            {
                UIHelper.ShowBtn(ref m_goBuyBullet, "BuyBulletBtn", "Survival", "PC_bullet", new Vector2(-200, 0), OnClickBuyBulletBtn, isShow, null, m_tran);
            }
            else 
            {
                UIHelper.ShowBtn(ref m_goBuyBullet, "BuyBulletBtn", "Survival", "bullet", new Vector2(-200, 0), OnClickBuyBulletBtn, isShow, null, m_tran);
            }
        }
        else 
        {
            UIHelper.ShowBtn(ref m_goBuyBullet, "BuyBulletBtn", "Survival", "bullet", new Vector2(-200, 0), OnClickBuyBulletBtn, isShow, null, m_tran);
        }
        // The price label is made once as a child of the button, so it shows and hides with the
        // button.
        if (m_goBuyBullet != null && m_goBuyBulletTxt == null)
        {
            TextProp textProp = new TextProp()
            {
                fontSize = 18,
                rect = new RectTransformProp() { size = new Vector2(100, 30) },
                anchor = TextAnchor.MiddleLeft,
                color = Color.white
            };
            // The price comes from the survival_buy_bullet_sp config value and is read only when
            // the label is first created.
            UIHelper.ShowText(ref m_goBuyBulletTxt, ConfigMisc.GetInt("survival_buy_bullet_sp").ToString(), isShow, new Vector2(75, -12), textProp, m_goBuyBullet.transform);
        }
    }

    public  bool isShowingBuyBullet() 
    {
        if (null != m_goBuyBullet && m_goBuyBullet.activeSelf)
        { 
            return true;
        }
        return false;
    }

    private void OnClickBuyBulletBtn(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        pcShortCutKeyECallBack = null;
        // Survival and Dota are checked separately. If the survival behaviour is missing, the
        // method returns before the Dota check.
        if (WorldManager.singleton.isSurvivalTypeModeOpen)
        {
            if (SurvivalBehavior.singleton == null)
            {
                return;
            }
            SurvivalBehavior.singleton.StartBuy(m_tran, 1);
        }
        if (WorldManager.singleton.isDotaModeOpen)
        {
            if (DotaBehavior.singleton == null)
            {
                return;
            }
            DotaBehavior.singleton.StartBuy(m_tran, 1);
        }
    }
    #endregion 活动购买相关
    #region 活动buf相关
    /// <summary>
    /// 活动BUFF相关
    /// </summary>
    /// <param name="isShow"></param>
    public  void ShowBuffIcon( bool isShow, Transform parent, Vector2 pos, string msg = "") 
    {
        // Each sprite's layout props are passed only when it is first created. The background gets
        // sibling index 10, and the icon is scaled to 0.7 and placed at -36 inside the background.
        RectTransformProp rectTransProp = null;
        if (m_goSurvivalBuffBg == null)
        {
            rectTransProp = new RectTransformProp()
            {
                siblingIndex = 10 
            };
        }
        UIHelper.ShowSprite(ref m_goSurvivalBuffBg, "AddBuff", "Survival", "buff_bg", pos, isShow, rectTransProp, parent);
        
        rectTransProp = null;
        if (m_goSurvivalBuffIcon == null)
        {
            rectTransProp = new RectTransformProp()
            {
                scale = new Vector3(0.7f,0.7f,0),
            };
        }
        UIHelper.ShowSprite(ref m_goSurvivalBuffIcon, "AddBuffIcon", "Survival", "buff_icon", new Vector2(-36, 0), isShow, rectTransProp, m_goSurvivalBuffBg.transform);

        TextProp textProp = null;
        // The text layout of 130 by 50, upper-centre, is built only when the label does not exist
        // yet. The label is parented to the background, not the icon.
        if (m_goSurvivalBuffIcon != null && m_goSurvivalBuffTxt == null)
        {
            textProp = new TextProp()
            {
                fontSize = 20,
                rect = new RectTransformProp() { size = new Vector2(130, 50) },
                anchor = TextAnchor.UpperCenter,
                color = Color.white
            };
        }
        if (m_goSurvivalBuffIcon != null)
        {
            UIHelper.ShowText(ref m_goSurvivalBuffTxt, msg, isShow, new Vector2(10, -16), textProp, m_goSurvivalBuffBg.transform);
        }

    }

    #endregion 活动buf相关


    #region 救援相关
    public  void ShowRescueBtn(bool isShow = true)
    {
        if (isShow)
        {
            pcShortCutKeyECallBack = OnClickRescueBtn;
        }
        // The PC variant loads from the BattleNew atlas, and the default loads from Battle.
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            if (GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_E_DOWN"))
            {
                UIHelper.ShowBtn(ref m_goRescue, "RescueBtn", "BattleNew", "PC_rescue_btn", new Vector2(-266, 0), OnClickRescueBtn, isShow, null, m_tran);
                return;
            }
        }
        UIHelper.ShowBtn(ref m_goRescue, "RescueBtn", "Battle", "rescue_btn", new Vector2(-266, 0), OnClickRescueBtn, isShow, null, m_tran);
    }

    public  void CheckShowRescueBtn(int id)
    {
        // The E-key handler is cleared first; ShowRescueBtn(true) below sets it again only when
        // the button is shown.
        pcShortCutKeyECallBack = null;
        if (RescueBehavior.singleton == null)
        {
            return;
        }
        // A player who is already on the being-rescued list gets no button.
        if (RescueBehavior.singleton.beRescuedList.Contains(id))
        {
            ShowRescueBtn(false);
            return;
        }
        bool ableRescue = notTimeRescue(id);
        ShowRescueBtn(ableRescue);
    }
    /// <summary>
    /// 剩余时间是否足够救援
    /// </summary>
    /// <returns></returns>
    private bool notTimeRescue(int playerId)
    {
        BasePlayer player = WorldManager.singleton.GetPlayerById(playerId);
        int dyingTime = 0;
        if (player != null && player.transform != null)
        {
            Transform tranDying = player.transform.Find("goDyingGameObject");
            GameObject goDying = tranDying != null ? tranDying.gameObject : null;
            if (goDying != null)
            {
                UIRescueTip rescueTip = goDying.GetComponent<UIRescueTip>();
                if (rescueTip != null)
                {
                    // Remaining time is rounded to whole seconds. 4.6 becomes 5, so with a need of
                    // 5 a rescue is allowed, and with a need of 6 it is not.
                    dyingTime = int.Parse(rescueTip.LeftTime().ToString("f0"));
                    // Without a game rule line the needed time is 0.
                    int time = gameRuleLine == null ? 0 : gameRuleLine.RescueNeedTime;
                    if (dyingTime < time)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    private void OnClickRescueBtn(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Uses m_iBeRescuedPlayerID, not the id passed to CheckShowRescueBtn, then hides the
        // button after the rescue starts.
        RescueBehavior.singleton.StartRescue(m_tran, m_iBeRescuedPlayerID);
        ShowRescueBtn(false);
    }

    #endregion 救援相关


    #region 安放炸弹（积集合）
    public  void ShowPlaceBombBtn(bool isShow = true)
    {
        if (isShow)
        {
            // Unlike the other action buttons, hiding this one also clears the E-key handler.
            pcShortCutKeyECallBack = OnClickPlaceBombBtn;
        }
        else
        {
            pcShortCutKeyECallBack = null;
        }
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            if (GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_E_DOWN"))
            {
                UIHelper.ShowBtn(ref m_goPlaceBombBtn, "PlaceBomb", "BattleNew", "PC_placebomb", new Vector2(-266, 0), OnClickPlaceBombBtn, isShow, null, m_tran);
                return;
            }
        }
        UIHelper.ShowBtn(ref m_goPlaceBombBtn, "PlaceBomb", "Battle", "placebomb", new Vector2(-266, 0), OnClickPlaceBombBtn, isShow, null, m_tran);
    }

    private void OnClickPlaceBombBtn(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Passes m_iBurstPoint as the site; without a burst behaviour the click does nothing.
        if (BurstBehavior.singleton != null)
        {
            BurstBehavior.singleton.PlaceBomb(m_tran, m_iBurstPoint);
        }
    }
    #endregion 安放炸弹

}
