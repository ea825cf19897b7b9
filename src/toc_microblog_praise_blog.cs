// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_microblog_praise_blog : toc_base {
    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "praise_blog"; } }
    public override string Name { get { return "toc_microblog_praise_blog"; } }
    public override int Id { get { return 917512; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
