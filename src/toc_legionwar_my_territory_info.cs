// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_legionwar_my_territory_info : toc_base {
    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "my_territory_info"; } }
    public override string Name { get { return "toc_legionwar_my_territory_info"; } }
    public override int Id { get { return 720902; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
