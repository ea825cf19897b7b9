/*
 * Serializes the legion view_info message: the 8-byte legion_id, then the inherited sid, the same
 * shape as the corps view_info.
 */
using System.IO;

internal class tos_legion_view_info : tos_base
{
    public long legion_id;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "view_info"; } }
    public override string Name { get { return "tos_legion_view_info"; } }
    public override int Id { get { return 655378; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.legion_id);
        bw.Write(this.sid);
    }
}
