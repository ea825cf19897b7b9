// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_corpsmatch_vote : toc_base {
    public override string Typ { get { return "corpsmatch"; } }
    public override string Key { get { return "vote"; } }
    public override string Name { get { return "toc_corpsmatch_vote"; } }
    public override int Id { get { return 524296; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
