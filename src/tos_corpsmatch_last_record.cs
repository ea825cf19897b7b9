/*
 * Serializes the corpsmatch last_record message; no payload fields are declared, so Save writes
 * only the inherited sid.
 */
using System.IO;

internal class tos_corpsmatch_last_record : tos_base
{
    public override string Typ { get { return "corpsmatch"; } }
    public override string Key { get { return "last_record"; } }
    public override string Name { get { return "tos_corpsmatch_last_record"; } }
    public override int Id { get { return 524303; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
