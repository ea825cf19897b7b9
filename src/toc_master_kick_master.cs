// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_master_kick_master : toc_base {
    public override string Typ { get { return "master"; } }
    public override string Key { get { return "kick_master"; } }
    public override string Name { get { return "toc_master_kick_master"; } }
    public override int Id { get { return 589828; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
