/*
 * Serializes the corps agree_apply message: Save writes the 8-byte apply_id and then the inherited
 * sid, and a reader must take them back in that order.
 */
using System.IO;

internal class tos_corps_agree_apply : tos_base
{
    public long apply_id;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "agree_apply"; } }
    public override string Name { get { return "tos_corps_agree_apply"; } }
    public override int Id { get { return 458759; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.apply_id);
        bw.Write(this.sid);
    }
}
