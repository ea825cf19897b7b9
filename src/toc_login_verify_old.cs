// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_login_verify_old : toc_base {
    public override string Typ { get { return "login"; } }
    public override string Key { get { return "verify_old"; } }
    public override string Name { get { return "toc_login_verify_old"; } }
    public override int Id { get { return 65537; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
