// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_player_new_exchange_lottery : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "new_exchange_lottery"; } }
    public override string Name { get { return "toc_player_new_exchange_lottery"; } }
    public override int Id { get { return 131143; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
