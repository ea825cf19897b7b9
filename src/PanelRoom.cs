/// <summary>A PvP room of up to ten players; RoomModel shows it for the room the server puts the player in.</summary>
class PanelRoom : PanelRoomBase
{
    public PanelRoom()
    {
        SetRoomFunc(new RoomFunc[] { RoomFunc.NormalRoommate, RoomFunc.FightState, RoomFunc.AutoKick, RoomFunc.Viewing,
            RoomFunc.Chat, RoomFunc.Password, RoomFunc.ChangeMode, RoomFunc.InviteFriend, RoomFunc.ChangeCamp,
            RoomFunc.SmallMap, RoomFunc.AutoAim });
        SetPanelPrefabPath("UI/Room/PanelRoom");
        AddPreLoadRes("UI/Room/PanelRoom", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRoommate", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRoomspace", EResType.UI);
        AddPreLoadRes("UI/Room/ItemCommonspeak", EResType.UI);
        AddPreLoadRes("Atlas/SmallMap", EResType.Atlas);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
        AddPreLoadRes("Atlas/PlayerInfo", EResType.Atlas);
    }

    public override void OnBack()
    {
        base.OnBack();
        UIManager.ShowPanel<PanelPvpRoomList>();
    }
}
