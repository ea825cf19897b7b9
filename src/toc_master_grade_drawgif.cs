// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_master_grade_drawgif : toc_base {
    public override string Typ { get { return "master"; } }
    public override string Key { get { return "grade_drawgif"; } }
    public override string Name { get { return "toc_master_grade_drawgif"; } }
    public override int Id { get { return 589838; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
