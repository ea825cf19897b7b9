// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_master_notice : toc_base {
    public override string Typ { get { return "master"; } }
    public override string Key { get { return "notice"; } }
    public override string Name { get { return "toc_master_notice"; } }
    public override int Id { get { return 589831; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
