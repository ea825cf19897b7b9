using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The PvP rooms of the current channel (RoomModel.m_channel). m_filterRule keeps the list to one
/// game rule ("" for all); RoomModel opens the list with the rule to filter by. The channel button
/// opens the channel list, the create button a room of the shown rule.
/// </summary>
public class PanelPvpRoomList : BasePanel
{
    public string m_filterRule = "";

    public PanelPvpRoomList()
    {
        SetPanelPrefabPath("UI/Room/PanelPvpRoomList");
        AddPreLoadRes("UI/Room/PanelPvpRoomList", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btnChannel")).onPointerClick += OnClickChannel;
        UGUIClickHandler.Get(m_tran.Find("btnCreate")).onPointerClick += OnClickCreate;
    }

    public override void OnShow()
    {
        if (HasParams() && m_params[0] is string)
            m_filterRule = (string)m_params[0];
        NetLayer.Send(new tos_player_room_list { channel = RoomModel.m_channel });
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }

    void OnClickChannel(GameObject target, PointerEventData eventData)
    {
        UIManager.PopPanel<PanelChannelList>(null, true, this);
    }

    void OnClickCreate(GameObject target, PointerEventData eventData)
    {
        NetLayer.Send(new tos_joinroom_create { channel = RoomModel.m_channel, stage = 0 });
    }
}
