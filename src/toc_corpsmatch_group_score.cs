// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_corpsmatch_group_score : toc_base {
    public override string Typ { get { return "corpsmatch"; } }
    public override string Key { get { return "group_score"; } }
    public override string Name { get { return "toc_corpsmatch_group_score"; } }
    public override int Id { get { return 524291; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
