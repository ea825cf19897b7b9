/*
 * Serializes the family open_family_pos message: Save writes pos as a 4-byte int and then the
 * inherited sid.
 */
using System.IO;

internal class tos_family_open_family_pos : tos_base
{
    public int pos;

    public override string Typ { get { return "family"; } }
    public override string Key { get { return "open_family_pos"; } }
    public override string Name { get { return "tos_family_open_family_pos"; } }
    public override int Id { get { return 786439; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.pos);
        bw.Write(this.sid);
    }
}
