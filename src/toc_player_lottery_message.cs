// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_player_lottery_message : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "lottery_message"; } }
    public override string Name { get { return "toc_player_lottery_message"; } }
    public override int Id { get { return 131141; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
