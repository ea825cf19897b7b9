/*
 * Writes the corps donate_tribute message: the 4-byte money_type comes before the inherited sid,
 * and a reader takes them back in that order.
 */
using System.IO;

internal class tos_corps_donate_tribute : tos_base
{
    public int money_type;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "donate_tribute"; } }
    public override string Name { get { return "tos_corps_donate_tribute"; } }
    public override int Id { get { return 458774; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.money_type);
        bw.Write(this.sid);
    }
}
