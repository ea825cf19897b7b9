/*
 * Decodes a microblog add_blog message, with Id 0x000e0006, into one p_microblog_content stored in
 * content. Load reads each field in strict wire order, so reordering any read shifts every later
 * one.
 */
using System.IO;

// ReSharper disable once CheckNamespace
class toc_microblog_add_blog : toc_base
{
    public p_microblog_content content;

    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "add_blog"; } }
    public override string Name { get { return "toc_microblog_add_blog"; } }
    public override int Id { get { return 0x000e0006; } }

    public override void Load(BinaryReader br)
    {
        var item = new p_microblog_content();
        item.id = br.ReadInt64();
        item.player_id = br.ReadInt64();
        item.msg = LoadString(br);
        item.praise_cnt = br.ReadInt32();
        item.comment_cnt = br.ReadInt32();
        item.time = br.ReadInt32();
        item.is_praised = br.ReadBoolean();
        content = item;
        // The sid value comes last on the wire, after the post body.
        sid = br.ReadUInt32();
    }
}
