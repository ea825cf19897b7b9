using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Reports a player after a fight; SettlePlayerItemRender opens it with the name and id. The
/// protocol has no report request, so Submit only closes with a tip.
/// </summary>
public class PanelReport : BasePanel
{
    private static string[] REASONS = { "Читы", "Оскорбления", "Игра против своих", "Бездействие" };

    private Text m_txtName;
    private Text m_txtReason;
    private int m_iReason;

    public PanelReport()
    {
        SetPanelPrefabPath("UI/Battle/PanelReport");
        AddPreLoadRes("UI/Battle/PanelReport", EResType.UI);
    }

    public override void Init()
    {
        m_txtName = m_tran.Find("name").GetComponent<Text>();
        m_txtReason = m_tran.Find("reason/value").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("reason/next").gameObject).onPointerClick += OnClkNextReason;
        UGUIClickHandler.Get(m_tran.Find("submit").gameObject).onPointerClick += OnClkSubmit;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        m_txtName.text = m_params != null && m_params.Length > 0 ? m_params[0] as string : "";
        m_iReason = 0;
        m_txtReason.text = REASONS[m_iReason];
    }

    protected void OnClkNextReason(GameObject target, PointerEventData eventData)
    {
        m_iReason = (m_iReason + 1) % REASONS.Length;
        m_txtReason.text = REASONS[m_iReason];
    }

    protected void OnClkSubmit(GameObject target, PointerEventData eventData)
    {
        TipsManager.Instance.showTips("Жалоба отправлена", default(Vector4), default(Vector2), 3);
        HidePanel();
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
