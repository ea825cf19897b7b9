/*
 * Serializes the corpsmatch stage message, which has no fields, so its Save writes only the
 * inherited sid.
 */
using System.IO;

internal class tos_corpsmatch_stage : tos_base
{
    public override string Typ { get { return "corpsmatch"; } }
    public override string Key { get { return "stage"; } }
    public override string Name { get { return "tos_corpsmatch_stage"; } }
    public override int Id { get { return 524290; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
