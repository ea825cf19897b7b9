/// <summary>The rooms of one channel, the reply to tos_player_room_list; read as toc_player_subtype_room_list reads its list.</summary>
internal class toc_player_room_list : toc_base {
    public int channel;
    public p_room_info[] list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "room_list"; } }
    public override string Name { get { return "toc_player_room_list"; } }
    public override int Id { get { return 131123; } }

    public override void Load(System.IO.BinaryReader br) {
        channel = br.ReadInt32();
        list = toc_player_subtype_room_list.LoadRooms(br);
        sid = br.ReadUInt32();
    }
}
