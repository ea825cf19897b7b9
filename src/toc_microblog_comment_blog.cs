/*
 * Decodes a comment_blog message: the target blog_id, one new comment, and the blog's updated
 * praise and comment totals, followed by sid.
 */
using System.IO;

// ReSharper disable once CheckNamespace
class toc_microblog_comment_blog : toc_base
{
    public long blog_id;
    public p_microblog_comment_info comment;
    public int praise_cnt;
    public int comment_cnt;

    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "comment_blog"; } }
    public override string Name { get { return "toc_microblog_comment_blog"; } }
    public override int Id { get { return 0x000e000a; } }

    public override void Load(BinaryReader br)
    {
        blog_id = br.ReadInt64();
        var item = new p_microblog_comment_info();
        // Each comment is read as a 32-bit id and time, then a 64-bit pid, then the text.
        // toc_microblog_comment_list reads every entry with this same layout.
        item.id = br.ReadInt32();
        item.time = br.ReadInt32();
        item.pid = br.ReadInt64();
        item.comment = LoadString(br);
        comment = item;
        praise_cnt = br.ReadInt32();
        comment_cnt = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
