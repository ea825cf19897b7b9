/*
 * Serializes the legion refuse_apply message: the 8-byte apply_id, then the inherited sid, the
 * same layout as legion agree_apply.
 */
using System.IO;

internal class tos_legion_refuse_apply : tos_base
{
    public long apply_id;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "refuse_apply"; } }
    public override string Name { get { return "tos_legion_refuse_apply"; } }
    public override int Id { get { return 655369; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.apply_id);
        bw.Write(this.sid);
    }
}
