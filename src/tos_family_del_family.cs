/*
 * Serializes the family del_family message by writing the 8-byte id followed by the inherited sid,
 * always in that fixed order.
 */
using System.IO;

internal class tos_family_del_family : tos_base
{
    public long id;

    public override string Typ { get { return "family"; } }
    public override string Key { get { return "del_family"; } }
    public override string Name { get { return "tos_family_del_family"; } }
    public override int Id { get { return 786435; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
