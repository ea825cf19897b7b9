/*
 * Lists VK friends to invite. The panel's parameters become the grid's data, one ItemVkFriend row
 * per element, and the close button hides the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>VK friends to invite; the phone SDK's friend list callback opens it with the friends as its parameters.</summary>
public class PanelInviteFriendVk : BasePanel
{
    private DataGrid m_friendDataGrid;

    public PanelInviteFriendVk()
    {
        SetPanelPrefabPath("UI/Common/PanelInviteFriendVk");
        AddPreLoadRes("UI/Common/PanelInviteFriendVk", EResType.UI);
        AddPreLoadRes("UI/Common/ItemVkFriend", EResType.UI);
    }

    public override void Init()
    {
        // Adds a DataGrid to the content node, then reads it back from the same node.
        m_tran.Find("ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
        m_friendDataGrid = m_tran.Find("ScrollDataGrid/content").GetComponent<DataGrid>();
        m_friendDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Common/ItemVkFriend"), typeof(ItemVkFriend));
        m_friendDataGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        // Each show replaces the rows with the parameters of that show; they are not checked or
        // copied here.
        m_friendDataGrid.Data = m_params;
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
