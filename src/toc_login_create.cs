// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_login_create : toc_base {
    public override string Typ { get { return "login"; } }
    public override string Key { get { return "create"; } }
    public override string Name { get { return "toc_login_create"; } }
    public override int Id { get { return 65538; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
