/*
 * Serializes the legion agree_apply message with the same layout as the corps version: the 8-byte
 * apply_id, then the inherited sid.
 */
using System.IO;

internal class tos_legion_agree_apply : tos_base
{
    public long apply_id;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "agree_apply"; } }
    public override string Name { get { return "tos_legion_agree_apply"; } }
    public override int Id { get { return 655368; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.apply_id);
        bw.Write(this.sid);
    }
}
