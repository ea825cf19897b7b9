// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_microblog_del_comment : toc_base {
    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "del_comment"; } }
    public override string Name { get { return "toc_microblog_del_comment"; } }
    public override int Id { get { return 917515; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
