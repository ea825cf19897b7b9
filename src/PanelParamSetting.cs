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
    }

    public override void OnShow()
    {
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
