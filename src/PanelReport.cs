using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Reports a player after a fight; SettlePlayerItemRender opens it with the name and id. The
/// protocol has no report request, so Submit only says that the function is not available and closes.
/// </summary>
public class PanelReport : BasePanel
{
    private Text m_txtName;

    public PanelReport()
    {
        SetPanelPrefabPath("UI/Battle/PanelReport");
        AddPreLoadRes("UI/Battle/PanelReport", EResType.UI);
    }

    public override void Init()
    {
        m_txtName = m_tran.Find("name").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("submit").gameObject).onPointerClick += OnClkSubmit;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        m_txtName.text = m_params != null && m_params.Length > 0 ? m_params[0] as string : "";
    }

    protected void OnClkSubmit(GameObject target, PointerEventData eventData)
    {
        UIManager.ShowNoThisFunc();
        HidePanel();
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
