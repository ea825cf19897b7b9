/*
 * Microblog view_player request. Save writes view_pid as an eight-byte long and then sid, and the
 * reader must expect an eight-byte value in that first slot.
 */
using System.IO;

internal class tos_microblog_view_player : tos_base
{
    public long view_pid;

    public override string Typ { get { return "microblog"; } }
    public override string Key { get { return "view_player"; } }
    public override string Name { get { return "tos_microblog_view_player"; } }
    public override int Id { get { return 917506; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.view_pid);
        bw.Write(this.sid);
    }
}
