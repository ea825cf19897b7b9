using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// First-time legion war introduction; PanelHallBattle opens it over the legion war map until the
/// player has closed it once (tag EN_TagId.first set to 1 on the server).
/// </summary>
public class PanelLegionFirst : BasePanel
{
    public PanelLegionFirst()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionFirst");
        AddPreLoadRes("UI/Legion/PanelLegionFirst", EResType.UI);
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        NetLayer.Send(new tos_player_update_tag { tag_id = (int)EN_TagId.first, value = 1 });
        HidePanel();
    }
}
