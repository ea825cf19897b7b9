/*
 * Microblog add_follow request. Save writes follow_id as an eight-byte long and then sid, the same
 * layout del_follow uses under a different Id.
 */
using System.IO;

internal class tos_microblog_add_follow : tos_base
{
    public long follow_id;

    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "add_follow"; } }
    public override string Name { get { return "tos_microblog_add_follow"; } }
    public override int Id { get { return 917516; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.follow_id);
        bw.Write(this.sid);
    }
}
