/// <summary>An actor changed role.</summary>
internal class toc_fight_change_role : toc_base {
    public int id;
    public int role;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "change_role"; } }
    public override string Name { get { return "toc_fight_change_role"; } }
    public override int Id { get { return 262231; } }

    public override void Load(System.IO.BinaryReader br) {
        // id is read first, then role, each a four-byte int, then sid. role is stored as the raw
        // int, with no range check here.
        id = br.ReadInt32();
        role = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
