// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_player_recharge_welfare_list : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "recharge_welfare_list"; } }
    public override string Name { get { return "toc_player_recharge_welfare_list"; } }
    public override int Id { get { return 131131; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
