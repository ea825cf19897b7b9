// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_player_achievement_data : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "achievement_data"; } }
    public override string Name { get { return "toc_player_achievement_data"; } }
    public override int Id { get { return 131170; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
