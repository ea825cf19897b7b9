/// <summary>
/// The battle settings page inside PanelSetting, with three tabs: basic, controls, and shooting.
/// Params: true for the basic tab or false for the controls tab, then 1 to start on shooting.
/// </summary>
public class PanelParamSetting : BasePanel
{
    const int TAB_SHOT = 1;

    UnityEngine.GameObject m_goBasic;
    UnityEngine.GameObject m_goSet;
    UnityEngine.GameObject m_goShot;
    UnityEngine.GameObject m_goUserDefine;

    /// <summary>A setting on a tab: a row of toggles named 0, 1... one per value; the event the battle HUD listens to for it.</summary>
    class Choice
    {
        public string tab;
        public string key;
        public float[] values;
        public string evt;
        public UnityEngine.UI.Toggle[] toggles;
    }

    readonly Choice[] m_choices =
    {
        new Choice { tab = "basic", key = "CrossType", values = new[] { 0.1f, 0.3f }, evt = "UI_BATTLEPARAM_SETTING_CROSS_TYPE" },
        new Choice { tab = "basic", key = "FightDirection", values = new[] { 0f, 1f }, evt = "UI_BATTLEPARAM_SETTING_FIGHTDIRECTION_POSITION" },
        new Choice { tab = "set", key = "JoystickType", values = new[] { 0.1f, 0.2f }, evt = "UI_BATTLEPARAM_SETTING_JOYSTICK_TYPE" },
        new Choice { tab = "set", key = "JoystickMoveType", values = new[] { 0.1f, 0.2f }, evt = "UI_BATTLEPARAM_SETTING_JOYSTICK_MOVE_TYPE" },
        new Choice { tab = "set", key = GlobalBattleParams.KEY_JUMP, values = new[] { 0f, 1f } },
        new Choice { tab = "set", key = "WeaponSwitch", values = new[] { 0f, 1f } },
        new Choice { tab = "shot", key = "HeavyKnifeType", values = new[] { 0f, 1f }, evt = "UI_BATTLEPARAM_SETTING_HEAVY_KNIFE_TYPE" },
    };

    bool m_refreshing;

    public PanelParamSetting()
    {
        SetPanelPrefabPath("UI/Setting/PanelParamSetting");
        AddPreLoadRes("UI/Setting/PanelParamSetting", EResType.UI);
    }

    public override void Init()
    {
        m_goBasic = m_tran.Find("basic").gameObject;
        m_goSet = m_tran.Find("set").gameObject;
        m_goShot = m_tran.Find("shot").gameObject;
        m_goUserDefine = m_tran.Find("set/UserDefine").gameObject;
        foreach (Choice choice in m_choices)
        {
            UnityEngine.Transform row = m_tran.Find(choice.tab + "/" + choice.key);
            UnityEngine.UI.ToggleGroup group = row.gameObject.AddMissingComponent<UnityEngine.UI.ToggleGroup>();
            choice.toggles = new UnityEngine.UI.Toggle[choice.values.Length];
            for (int i = 0; i < choice.values.Length; i++)
            {
                UnityEngine.UI.Toggle toggle = row.Find(i.ToString()).GetComponent<UnityEngine.UI.Toggle>();
                toggle.group = group;
                Choice c = choice;
                float value = choice.values[i];
                toggle.onValueChanged.AddListener(delegate(bool isOn) { if (isOn) OnChoose(c, value); });
                choice.toggles[i] = toggle;
            }
        }
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_goUserDefine).onPointerClick += OnClickUserDefine;
    }

    /// <summary>The control layout editor takes this page's place; it comes back when the layout is saved or reset.</summary>
    void OnClickUserDefine(UnityEngine.GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        HidePanel();
        UIManager.PopPanel<PanelUserDefine>(null, false, null, LayerType.POP);
    }

    /// <summary>Kept in the player's prefs; the HUD hears the setting's own event and the general update.</summary>
    void OnChoose(Choice choice, float value)
    {
        if (m_refreshing)
            return;
        GlobalBattleParams.singleton.SetBattleParam(choice.key, value);
        if (choice.evt != null)
            GameDispatcher.Dispatch<float>(choice.evt, value);
        GameDispatcher.Dispatch("ui_setting_update");
    }

    /// <summary>Each row shows the value the player has now.</summary>
    void ShowValues()
    {
        m_refreshing = true;
        foreach (Choice choice in m_choices)
        {
            float current = GlobalBattleParams.singleton.GetBattleParam(choice.key);
            for (int i = 0; i < choice.values.Length; i++)
                choice.toggles[i].isOn = UnityEngine.Mathf.Approximately(current, choice.values[i]);
        }
        m_refreshing = false;
    }

    public override void OnShow()
    {
        ShowValues();
        // The layout editor moves the battle HUD's controls, which exist only in a fight.
        m_goUserDefine.TrySetActive(UIManager.IsBattle());
        bool basic = !HasParams() || (bool)m_params[0];
        if (m_params != null && m_params.Length > 1 && (int)m_params[1] == TAB_SHOT)
            ShowShotTab();
        else
            ShowTabContend(basic);
    }

    /// <summary>
    /// true: the basic settings; false: the control settings.
    /// </summary>
    public void ShowTabContend(bool basic)
    {
        m_goBasic.TrySetActive(basic);
        m_goSet.TrySetActive(!basic);
        m_goShot.TrySetActive(false);
    }

    public void ShowShotTab()
    {
        m_goBasic.TrySetActive(false);
        m_goSet.TrySetActive(false);
        m_goShot.TrySetActive(true);
    }
}
