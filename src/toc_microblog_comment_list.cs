/*
 * Decodes a comment_list message for one blog: the comments, then their authors, then the blog's
 * praise and comment totals and sid. Each array is preceded by an unsigned 16-bit count, so a list
 * holds at most 65535 entries. A zero count gives an empty array, not null.
 */
using System.IO;

// ReSharper disable once CheckNamespace
class toc_microblog_comment_list : toc_base
{
    public long blog_id;
    public p_microblog_comment_info[] comment_list;
    public p_microblog_author_info[] author_list;
    public int praise_cnt;
    public int comment_cnt;

    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "comment_list"; } }
    public override string Name { get { return "toc_microblog_comment_list"; } }
    public override int Id { get { return 0x000e0005; } }

    public override void Load(BinaryReader br)
    {
        blog_id = br.ReadInt64();
        var comment_list_cnt = br.ReadUInt16();
        var tmp_comment_list = new p_microblog_comment_info[comment_list_cnt];
        for (var i = 0; i < comment_list_cnt; i++)
        {
            var item = new p_microblog_comment_info();
            item.id = br.ReadInt32();
            item.time = br.ReadInt32();
            item.pid = br.ReadInt64();
            item.comment = LoadString(br);
            tmp_comment_list[i] = item;
        }
        // The array is filled completely before it is assigned. If a read throws mid-loop,
        // comment_list keeps its previous value instead of holding a partial array.
        comment_list = tmp_comment_list;
        var author_list_cnt = br.ReadUInt16();
        var tmp_author_list = new p_microblog_author_info[author_list_cnt];
        for (var i = 0; i < author_list_cnt; i++)
        {
            var item = new p_microblog_author_info();
            item.player_id = br.ReadInt64();
            item.name = LoadString(br);
            item.level = br.ReadInt32();
            item.icon = br.ReadInt32();
            // icon_url is a second string, read after the integer icon. Because of it, author
            // entries have no fixed size and can only be read one after another.
            item.icon_url = LoadString(br);
            item.sex = br.ReadInt32();
            tmp_author_list[i] = item;
        }
        author_list = tmp_author_list;
        praise_cnt = br.ReadInt32();
        comment_cnt = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
