/*
 * Serializes the legion apply_enter message: Save writes the 8-byte legion_id and then the
 * inherited sid, mirroring the corps apply_enter layout.
 */
using System.IO;

internal class tos_legion_apply_enter : tos_base
{
    public long legion_id;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "apply_enter"; } }
    public override string Name { get { return "tos_legion_apply_enter"; } }
    public override int Id { get { return 655367; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.legion_id);
        bw.Write(this.sid);
    }
}
