/// <summary>
/// A zombie stage room (stage_survival channel); stageId is the stage it plays, set by RoomModel
/// before the panel shows.
/// </summary>
class PanelZombieRoom : PanelRoomBase
{
    public static int stageId = 0;

    public PanelZombieRoom()
    {
        SetRoomFunc(new RoomFunc[] { RoomFunc.NormalRoommate, RoomFunc.Chat, RoomFunc.InviteFriend,
            RoomFunc.DisableMode, RoomFunc.SmallMap, RoomFunc.AutoAim });
        SetPanelPrefabPath("UI/Room/PanelZombieRoom");
        AddPreLoadRes("UI/Room/PanelZombieRoom", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRoommate", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRoomspace", EResType.UI);
        AddPreLoadRes("Atlas/SmallMap", EResType.Atlas);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
        AddPreLoadRes("Atlas/PlayerInfo", EResType.Atlas);
    }

    public override void OnBack()
    {
        base.OnBack();
        UIManager.ShowPanel<PanelZombiePass>();
    }
}
