// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_corpsmatch_timeline : toc_base {
    public override string Typ { get { return "corpsmatch"; } }
    public override string Key { get { return "timeline"; } }
    public override string Name { get { return "toc_corpsmatch_timeline"; } }
    public override int Id { get { return 524295; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
