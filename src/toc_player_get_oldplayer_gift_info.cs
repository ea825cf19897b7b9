// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_player_get_oldplayer_gift_info : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "get_oldplayer_gift_info"; } }
    public override string Name { get { return "toc_player_get_oldplayer_gift_info"; } }
    public override int Id { get { return 131189; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
