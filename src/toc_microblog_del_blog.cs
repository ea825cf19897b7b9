/// <summary>A blog entry was deleted.</summary>
internal class toc_microblog_del_blog : toc_base {
    public long blog_id;

    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "del_blog"; } }
    public override string Name { get { return "toc_microblog_del_blog"; } }
    public override int Id { get { return 917511; } }

    public override void Load(System.IO.BinaryReader br) {
        // Reads blog_id, an 8-byte signed integer, then the 4-byte sid. The deleted entry is
        // identified only by this id.
        blog_id = br.ReadInt64();
        sid = br.ReadUInt32();
    }
}
