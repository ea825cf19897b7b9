/// <summary>A player left the blacklist.</summary>
internal class toc_microblog_del_black : toc_base {
    public long black_id;

    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "del_black"; } }
    public override string Name { get { return "toc_microblog_del_black"; } }
    public override int Id { get { return 917519; } }

    public override void Load(System.IO.BinaryReader br) {
        // Same 12-byte layout as toc_microblog_add_black: an 8-byte black_id, then sid. Only Id,
        // Key and Name tell removal apart from addition.
        black_id = br.ReadInt64();
        sid = br.ReadUInt32();
    }
}
