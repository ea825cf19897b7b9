/*
 * Serializes the corpsmatch top16 message; with no payload fields, the written bytes are just the
 * inherited sid.
 */
using System.IO;

internal class tos_corpsmatch_top16 : tos_base
{
    public override string Typ { get { return "corpsmatch"; } }
    public override string Key { get { return "top16"; } }
    public override string Name { get { return "tos_corpsmatch_top16"; } }
    public override int Id { get { return 524307; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
