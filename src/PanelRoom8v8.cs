/// <summary>A PvP room of more than ten players (eight a side and up); RoomModel shows it for the larger rooms.</summary>
class PanelRoom8v8 : PanelRoomBase
{
    public PanelRoom8v8()
    {
        SetRoomFunc(new RoomFunc[] { RoomFunc.NormalRoommate, RoomFunc.FightState, RoomFunc.AutoKick, RoomFunc.Viewing,
            RoomFunc.Chat, RoomFunc.Password, RoomFunc.ChangeMode, RoomFunc.InviteFriend, RoomFunc.ChangeCamp,
            RoomFunc.SmallMap, RoomFunc.AutoAim });
        SetPanelPrefabPath("UI/Room/PanelRoom8v8");
        AddPreLoadRes("UI/Room/PanelRoom8v8", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRoommate8", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRoomspace8", EResType.UI);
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
