/*
 * Drives the in-battle settings panel, where a row of tab buttons switches between
 * PanelParamSetting and PanelPCKeySetting, hiding whichever one is not wanted before showing or
 * popping the other. Init caches the child objects by path, and InitEvent relies on that cache
 * because it wires click handlers onto those objects. OnShow always reselects the basic tab, pops
 * PanelParamSetting with the basic-tab parameter and dispatches an open event, while hiding or
 * destroying the panel dispatches a close event. The quit and return buttons both hide this panel
 * and its sub-panels and show PanelBattle again; quit first asks for confirmation and sends a
 * room-leave request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelSetting : BasePanel {

    private GameObject m_goQuit;
    private GameObject m_goReturn;
    private GameObject m_btnBasic;
    private GameObject m_BtnSet;
    /// <summary>
    /// Key-binding tab object, deactivated in Init and activated again in OnShow only on pc or web
    /// platforms.
    /// </summary>
    private GameObject m_btnKeySet;
    private GameObject m_btnShot;
    #region built-in methods

    public PanelSetting()
    {
        SetPanelPrefabPath("UI/Setting/PanelSetting");

        AddPreLoadRes("UI/Setting/PanelSetting", EResType.UI);
        AddPreLoadRes("Atlas/Setting", EResType.Atlas);
    }

    public override void Init()
    {
        m_btnBasic = m_tran.Find("tabBtn/TabBasic").gameObject;
        m_BtnSet = m_tran.Find("tabBtn/TabBtnSet").gameObject;
        m_btnKeySet = m_tran.Find("tabBtn/TabKeySet").gameObject;
        m_btnShot = m_tran.Find("tabBtn/TabShotSet").gameObject;
        m_goQuit = m_tran.Find("quit").gameObject;
        m_goReturn = m_tran.Find("return").gameObject;

        // Starts hidden so that on platforms other than pc and web the tab is never visible.
        ExtendFuncHelper.TrySetActive(m_btnKeySet, false);
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_btnBasic).onPointerClick += onClickBtnBasicHandler;
        UGUIClickHandler.Get(m_BtnSet).onPointerClick += onClickBtnSetHandler;
        UGUIClickHandler.Get(m_btnKeySet).onPointerClick += onClickBtnKeySetHandler;
        UGUIClickHandler.Get(m_btnShot).onPointerClick += onClickBtnShotSetHandler;
        UGUIClickHandler.Get(m_goQuit).onPointerClick += OnClickQuitBattle;
        UGUIClickHandler.Get(m_goReturn).onPointerClick += OnClickBackBattle;
    }

    void onClickBtnShotSetHandler(GameObject target, PointerEventData eventData)
    {
        // Closing the key-binding panel first keeps it from showing at the same time as the
        // parameter panel.
        if (UIManager.IsOpen<PanelPCKeySetting>() == true)
        {
            UIManager.GetPanel<PanelPCKeySetting>().HidePanel();
        }

        if (UIManager.IsOpen<PanelParamSetting>() == true)
        {
            UIManager.GetPanel<PanelParamSetting>().ShowShotTab();
        }
        else
        {
            // Not yet open, so the panel is popped with params { true, 1 }; the basic-tab handler
            // passes only { true }, so the extra 1 is what separates the two.
            UIManager.PopPanel<PanelParamSetting>(new object[] { true, 1 }, false, null, LayerType.POP);
        }
    }

    void onClickBtnBasicHandler(GameObject target, PointerEventData eventData)
    {
        if (UIManager.IsOpen<PanelPCKeySetting>() == true)
        {
            UIManager.GetPanel<PanelPCKeySetting>().HidePanel();
        }
        if (UIManager.IsOpen<PanelParamSetting>() == true)
        {
            // The bool given to ShowTabContend matches the params used when popping: true here for
            // the basic tab, false in the set-tab handler.
            UIManager.GetPanel<PanelParamSetting>().ShowTabContend(true);
        }
        else
        {
            UIManager.PopPanel<PanelParamSetting>(new object[] { true }, false, null, LayerType.POP);
        }
    }

    void onClickBtnSetHandler(GameObject target, PointerEventData eventData)
    {
        if (UIManager.IsOpen<PanelPCKeySetting>() == true)
        {
            UIManager.GetPanel<PanelPCKeySetting>().HidePanel();
        }
        if (UIManager.IsOpen<PanelParamSetting>() == true)
        {
            UIManager.GetPanel<PanelParamSetting>().ShowTabContend(false);
        }
        else
        {
            UIManager.PopPanel<PanelParamSetting>(new object[] { false }, false, null, LayerType.POP);
        }
    }

    void onClickBtnKeySetHandler(GameObject target, PointerEventData eventData)
    {
        // Below level 8 the click only shows a tip and returns, leaving open panels untouched;
        // OnShow greys out and disables the Toggle using the same threshold.
        if (PlayerSystem.roleData.level < 8)
        {
            TipsManager.Instance.showTips(8 + " ур - пользоват. назнач. клавиш");
            return;
        }
        if (UIManager.IsOpen<PanelParamSetting>() == true)
        {
            UIManager.GetPanel<PanelParamSetting>().HidePanel();
        }
        // Popped with null params, and with no IsOpen check on this panel, unlike the other tabs.
        UIManager.PopPanel<PanelPCKeySetting>(null, false, null, LayerType.POP);
    }

    public override void OnShow()
    {
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            ExtendFuncHelper.TrySetActive(m_btnKeySet, true);
            // The grey shader and the disabled Toggle go together, so a low-level player sees the
            // tab but cannot select it.
            if (PlayerSystem.roleData.level < 8)
            {
                Util.SetGoGrayShader(m_btnKeySet, true);
                m_btnKeySet.GetComponent<Toggle>().enabled = false;
            }
            else
            {
                Util.SetGoGrayShader(m_btnKeySet, false);
                m_btnKeySet.GetComponent<Toggle>().enabled = true;
            }
        }

        // Setting isOn marks the basic tab as selected, and the pop below opens the matching
        // content with { true }, the same as the basic handler does.
        m_btnBasic.GetComponent<Toggle>().isOn = true;
        UIManager.PopPanel<PanelParamSetting>(new object[] { true }, false, null, LayerType.POP);

        GameDispatcher.Dispatch("ui_setting_open");
    }

    public override void OnHide()
    {
        GameDispatcher.Dispatch("ui_setting_close");
    }

    public override void OnBack()
    {
        return;
    }

    public override void OnDestroy()
    {
        // Destroying the panel dispatches the same close event as hiding it, so listeners receive
        // a close in both cases.
        GameDispatcher.Dispatch("ui_setting_close");
    }

	public override void Update()
    {
        
    }
    #endregion

    #region other methods
    void OnClickQuitBattle(GameObject target, PointerEventData eventData)
    {
        // A "match" channel gets the points-loss warning, and every other channel type gets the
        // reward-loss warning.
        string strTip = Singleton<PlayerBattleModel>.Instance.battle_info.channel_type == "match" ? "Выйдя сейчас, вы потеряете х2 очков. Продолжить?" : "Выйдя сейчас, вы не получите награду. Продолжить?";
        string btnLStr = "Выход";
        string btnRStr = "Давай";
        // When spectating, when there is no battle state, or when the state value is 0, a plain
        // exit question with different button labels replaces the warning.
        if (WorldManager.singleton.isViewBattleModel || Singleton<PlayerBattleModel>.Instance.battle_state == null || Singleton<PlayerBattleModel>.Instance.battle_state.state == 0)
        {
            strTip = "Выйти?";
            btnLStr = "Выйти";
            btnRStr = "Отмена";
        }
        // The first callback ends a guide stage if one is running, sends the leave request, marks
        // the leave as forced and then returns to PanelBattle. The second callback reuses
        // OnClickBackBattle, so it behaves like the return button.
        UIManager.ShowTipPanel(strTip, delegate()
        {
            if (RoomModel.IsGuideStage)
            {
                GuideManager.DestroyGuide(true);
            }
            NetLayer.Send(new tos_room_leave());
            RoomModel.SetCustomRoomLeaveType(RoomLeaveType.Force);
            HidePanel();
            HideParamSetting();
            UIManager.GetPanel<PanelBattle>().ShowPanel();
        }, delegate()
        {
            OnClickBackBattle(target, eventData);
        }, false, true, btnLStr, btnRStr);
    }
 
    public void OnClickBackBattle(GameObject target, PointerEventData eventData)
    {
        HidePanel();
        HideParamSetting();
        UIManager.GetPanel<PanelBattle>().ShowPanel();

        // Full-screen mode is switched back on when returning to battle, but only on non-mobile
        // platforms.
        if (Driver.isMobilePlatform == false) UIManager.fullScreen = true;
    }

    /// <summary>
    /// When bShow is true, PanelParamSetting is popped with null params and this panel is shown.
    /// Otherwise only the sub-panels are hidden, and this panel keeps its state.
    /// </summary>
    private void ShowSetting(bool bShow)
    {
        if (bShow)
        {
            UIManager.PopPanel<PanelParamSetting>(null, false, null, LayerType.POP);
            ShowPanel();
        }
        else
        {
            HideParamSetting();
        }
    }
    private void HideParamSetting()
    {
        // The null check covers the case where GetPanel returns no PanelParamSetting; the
        // key-binding panel is guarded with IsOpen instead.
        var setObj = UIManager.GetPanel<PanelParamSetting>();
        if (setObj != null)
        {
            setObj.HidePanel();
        }
        if (UIManager.IsOpen<PanelPCKeySetting>() == true)
        {
            UIManager.GetPanel<PanelPCKeySetting>().HidePanel();
        }
    }
    #endregion
}
