using UnityEngine.UI;

/// <summary>
/// Notice that a corps match was given up, naming the side (the param) the give-up is credited to.
/// </summary>
public class PanelGivingUp : BasePanel
{
    Text m_txtTeam;

    public PanelGivingUp()
    {
        SetPanelPrefabPath("UI/Room/PanelGivingUp");
        AddPreLoadRes("UI/Room/PanelGivingUp", EResType.UI);
    }

    public override void Init()
    {
        m_txtTeam = m_tran.Find("team").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("ok")).onPointerClick += (target, data) => HidePanel();
    }

    public override void OnShow()
    {
        m_txtTeam.text = HasParams() ? m_params[0] as string : "";
    }
}
