// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_legion_change_corps_post : toc_base {
    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "change_corps_post"; } }
    public override string Name { get { return "toc_legion_change_corps_post"; } }
    public override int Id { get { return 655373; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
