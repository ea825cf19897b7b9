using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The PvP rooms of the current channel (RoomModel.m_channel). m_filterRule keeps the list to one
/// game rule ("" for all); RoomModel opens the list with the rule to filter by. A room's row joins
/// it (RoomModel.JoinRoom asks for the password of a locked room). The channel button asks for the
/// channel list and opens it, the create button a room of the shown rule.
/// </summary>
public class PanelPvpRoomList : BasePanel
{
    public string m_filterRule = "";
    DataGrid m_roomGrid;

    /// <summary>One room: its name, mode, map, players and a lock when it has a password.</summary>
    public class ItemPvpRoom : ItemRender
    {
        Text m_name;
        Text m_mode;
        Text m_map;
        Text m_players;
        GameObject m_lock;

        public override void Awake()
        {
            m_name = transform.Find("name").GetComponent<Text>();
            m_mode = transform.Find("mode").GetComponent<Text>();
            m_map = transform.Find("map").GetComponent<Text>();
            m_players = transform.Find("players").GetComponent<Text>();
            m_lock = transform.Find("lock").gameObject;
        }

        protected override void OnSetData(object data)
        {
            p_room_info room = data as p_room_info;
            m_name.text = room.name;
            ConfigGameRuleLine rule = ConfigManager.GetConfig<ConfigGameRule>().GetLine(room.rule);
            m_mode.text = rule != null ? rule.Mode_Name : room.rule;
            ConfigMapListLine map = ConfigManager.GetConfig<ConfigMapList>().GetLine(room.map.ToString());
            m_map.text = map != null ? map.MapName : "";
            m_players.text = string.Format("{0}/{1}", room.player_count, room.max_player);
            m_lock.TrySetActive(room.password);
        }
    }

    public PanelPvpRoomList()
    {
        SetPanelPrefabPath("UI/Room/PanelPvpRoomList");
        AddPreLoadRes("UI/Room/PanelPvpRoomList", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
    }

    public override void Init()
    {
        m_roomGrid = m_tran.Find("roomlist/content").gameObject.AddComponent<DataGrid>();
        m_roomGrid.SetItemRender(m_tran.Find("ItemRoom").gameObject, typeof(ItemPvpRoom));
        m_roomGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        m_roomGrid.onItemSelected += OnSelectRoom;
        UGUIClickHandler.Get(m_tran.Find("btnChannel")).onPointerClick += OnClickChannel;
        UGUIClickHandler.Get(m_tran.Find("btnCreate")).onPointerClick += OnClickCreate;
    }

    public override void OnShow()
    {
        if (HasParams() && m_params[0] is string)
            m_filterRule = (string)m_params[0];
        ShowRooms();
        NetLayer.Send(new tos_player_room_list { channel = RoomModel.m_channel });
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }

    void ShowRooms()
    {
        List<p_room_info> rooms = new List<p_room_info>();
        foreach (p_room_info room in RoomModel.m_roomList)
        {
            if (string.IsNullOrEmpty(m_filterRule) || room.rule == m_filterRule)
                rooms.Add(room);
        }
        m_roomGrid.Data = rooms.ToArray();
    }

    void OnSelectRoom(object renderData)
    {
        p_room_info room = renderData as p_room_info;
        RoomModel.JoinRoom(RoomModel.m_channel, room.id, room.password, false, room.rule, this);
    }

    void OnClickChannel(GameObject target, PointerEventData eventData)
    {
        NetLayer.Send(new tos_player_channel_list());
    }

    void OnClickCreate(GameObject target, PointerEventData eventData)
    {
        NetLayer.Send(new tos_joinroom_create { channel = RoomModel.m_channel, stage = 0 });
    }

    void Toc_player_room_list(toc_player_room_list data)
    {
        if (IsOpen())
            ShowRooms();
    }

    void Toc_player_channel_list(toc_player_channel_list data)
    {
        if (IsOpen())
            UIManager.PopPanel<PanelChannelList>(data.list, true, this);
    }
}
