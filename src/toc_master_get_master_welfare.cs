// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_master_get_master_welfare : toc_base {
    public override string Typ { get { return "master"; } }
    public override string Key { get { return "get_master_welfare"; } }
    public override string Name { get { return "toc_master_get_master_welfare"; } }
    public override int Id { get { return 589833; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
