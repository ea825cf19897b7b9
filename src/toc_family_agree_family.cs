// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_family_agree_family : toc_base {
    public override string Typ { get { return "family"; } }
    public override string Key { get { return "agree_family"; } }
    public override string Name { get { return "toc_family_agree_family"; } }
    public override int Id { get { return 786434; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
