// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_player_recharge_switch : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "recharge_switch"; } }
    public override string Name { get { return "toc_player_recharge_switch"; } }
    public override int Id { get { return 131138; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
