// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_legionwar_set_mass_order : toc_base {
    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "set_mass_order"; } }
    public override string Name { get { return "toc_legionwar_set_mass_order"; } }
    public override int Id { get { return 720899; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
