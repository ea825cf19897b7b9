// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_legion_set_leader : toc_base {
    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "set_leader"; } }
    public override string Name { get { return "toc_legion_set_leader"; } }
    public override int Id { get { return 655374; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
