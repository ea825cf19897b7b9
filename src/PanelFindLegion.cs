using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Searches a legion by name or id; PanelLegion opens it, and the result lands in PanelLegion's list.</summary>
public class PanelFindLegion : BasePanel
{
    private InputField m_inputName;

    public PanelFindLegion()
    {
        SetPanelPrefabPath("UI/Legion/PanelFindLegion");
        AddPreLoadRes("UI/Legion/PanelFindLegion", EResType.UI);
    }

    public override void Init()
    {
        m_inputName = m_tran.Find("name_input").GetComponent<InputField>();
        m_inputName.gameObject.AddComponent<InputFieldFix>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("search").gameObject).onPointerClick += OnClkSearch;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        m_inputName.text = "";
    }

    protected void OnClkSearch(GameObject target, PointerEventData eventData)
    {
        if (m_inputName.text == "")
        {
            UIManager.ShowTipPanel("Введите название Корпуса", null);
            return;
        }
        // As PanelLegion's "my legion" does: the key selects the found row when the page lands.
        PanelLegion.search_legion_key = m_inputName.text;
        NetLayer.Send(new tos_legion_search_name { legion_name = PanelLegion.search_legion_key });
        HidePanel();
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
