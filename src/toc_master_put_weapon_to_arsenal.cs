// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_master_put_weapon_to_arsenal : toc_base {
    public override string Typ { get { return "master"; } }
    public override string Key { get { return "put_weapon_to_arsenal"; } }
    public override string Name { get { return "toc_master_put_weapon_to_arsenal"; } }
    public override int Id { get { return 589842; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
