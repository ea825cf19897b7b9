/*
 * Serializes the family add_family message: the 8-byte id, then from_relative and to_relative
 * through the base SaveString helper, and the inherited sid last. The two strings keep this order
 * on the wire.
 */
using System.IO;

internal class tos_family_add_family : tos_base
{
    public long id;
    public string from_relative;
    public string to_relative;

    public override string Typ { get { return "family"; } }
    public override string Key { get { return "add_family"; } }
    public override string Name { get { return "tos_family_add_family"; } }
    public override int Id { get { return 786433; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        SaveString(bw, this.from_relative);
        SaveString(bw, this.to_relative);
        bw.Write(this.sid);
    }
}
