/// <summary>A player is now followed.</summary>
internal class toc_microblog_add_follow : toc_base {
    public long follow_id;

    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "add_follow"; } }
    public override string Name { get { return "toc_microblog_add_follow"; } }
    public override int Id { get { return 917516; } }

    public override void Load(System.IO.BinaryReader br) {
        // Reads follow_id as an 8-byte integer, then sid, for 12 bytes. toc_microblog_del_follow
        // has the same layout and differs only in Id, Key and Name.
        follow_id = br.ReadInt64();
        sid = br.ReadUInt32();
    }
}
