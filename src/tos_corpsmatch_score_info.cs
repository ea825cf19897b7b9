/*
 * Serializes the corpsmatch score_info message; Save writes only the inherited sid, as the class
 * carries no data of its own.
 */
using System.IO;

internal class tos_corpsmatch_score_info : tos_base
{
    public override string Typ { get { return "corpsmatch"; } }
    public override string Key { get { return "score_info"; } }
    public override string Name { get { return "tos_corpsmatch_score_info"; } }
    public override int Id { get { return 524289; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
