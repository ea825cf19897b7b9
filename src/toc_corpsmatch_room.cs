// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_corpsmatch_room : toc_base {
    public override string Typ { get { return "corpsmatch"; } }
    public override string Key { get { return "room"; } }
    public override string Name { get { return "toc_corpsmatch_room"; } }
    public override int Id { get { return 524301; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
