/*
 * Microblog del_follow request. Save writes follow_id as an eight-byte long and then sid, the
 * layout add_follow also uses with a different Id.
 */
using System.IO;

internal class tos_microblog_del_follow : tos_base
{
    public long follow_id;

    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "del_follow"; } }
    public override string Name { get { return "tos_microblog_del_follow"; } }
    public override int Id { get { return 917517; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.follow_id);
        bw.Write(this.sid);
    }
}
