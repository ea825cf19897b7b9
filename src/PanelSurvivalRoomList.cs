/*
 * Shows the room list of RoomModel.m_channel. Each show clears the grid and requests the list, and
 * the reply fills the grid from RoomModel.m_roomList while the panel is open. Joining goes through
 * JoinRoom, either from the join button with the selected row or from the
 * "ui_double_click_roomlist" event. Create sends tos_joinroom_create with stage 0, and Back opens
 * PanelPVE.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The survival rooms of the current channel (RoomModel.m_channel), one ItemSurvivalRoomRender
/// each. The join button (or a double click on a row) joins the chosen room, the create button
/// creates a room on the channel, refresh asks for the list again.
/// </summary>
public class PanelSurvivalRoomList : BasePanel
{
    DataGrid m_roomGrid;

    public PanelSurvivalRoomList()
    {
        SetPanelPrefabPath("UI/Room/PanelSurvivalRoomList");
        AddPreLoadRes("UI/Room/PanelSurvivalRoomList", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
        AddPreLoadRes("Atlas/HeroCard", EResType.Atlas);
    }

    public override void Init()
    {
        m_roomGrid = m_tran.Find("roomlist/content").gameObject.AddComponent<DataGrid>();
        m_roomGrid.SetItemRender(m_tran.Find("ItemSurvivalRoom").gameObject, typeof(ItemSurvivalRoomRender));
        m_roomGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btnJoin")).onPointerClick += OnClickJoin;
        UGUIClickHandler.Get(m_tran.Find("btnCreate")).onPointerClick += OnClickCreate;
        UGUIClickHandler.Get(m_tran.Find("btnRefresh")).onPointerClick += OnClickRefresh;
        AddEventListener<p_room_info>("ui_double_click_roomlist", JoinRoom);
    }

    public override void OnShow()
    {
        // The grid is cleared first so the rooms shown earlier do not stay up while the request is
        // pending.
        m_roomGrid.Data = new object[0];
        NetLayer.Send(new tos_player_room_list { channel = RoomModel.m_channel });
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelPVE>();
    }

    void JoinRoom(p_room_info room)
    {
        // The IsOpen check drops double-click events that arrive while the panel is hidden. The
        // room's own password and rule are passed along with the channel, and the panel itself is
        // the last argument.
        if (IsOpen() && room != null)
            RoomModel.JoinRoom(RoomModel.m_channel, room.id, room.password, false, room.rule, this);
    }

    void OnClickJoin(GameObject target, PointerEventData eventData)
    {
        p_room_info room = m_roomGrid.SelectedData<p_room_info>();
        if (room == null)
            TipsManager.Instance.showTips("Выберите лобби");
        else
            JoinRoom(room);
    }

    void OnClickCreate(GameObject target, PointerEventData eventData)
    {
        NetLayer.Send(new tos_joinroom_create { channel = RoomModel.m_channel, stage = 0 });
    }

    void OnClickRefresh(GameObject target, PointerEventData eventData)
    {
        NetLayer.Send(new tos_player_room_list { channel = RoomModel.m_channel });
    }

    void Toc_player_room_list(toc_player_room_list data)
    {
        if (IsOpen())
            m_roomGrid.Data = RoomModel.m_roomList;
    }
}
