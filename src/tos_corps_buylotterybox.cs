/*
 * Serializes the corps buylotterybox message as the 4-byte box_id followed by the inherited sid.
 * This is the same shape as buymallbox, with a different Id.
 */
using System.IO;

internal class tos_corps_buylotterybox : tos_base
{
    public int box_id;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "buylotterybox"; } }
    public override string Name { get { return "tos_corps_buylotterybox"; } }
    public override int Id { get { return 458779; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.box_id);
        bw.Write(this.sid);
    }
}
