// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_corps_dismiss : toc_base {
    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "dismiss"; } }
    public override string Name { get { return "toc_corps_dismiss"; } }
    public override int Id { get { return 458767; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
