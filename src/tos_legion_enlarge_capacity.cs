/*
 * Serializes the legion enlarge_capacity message, which has no fields, so its Save writes just the
 * inherited sid.
 */
using System.IO;

internal class tos_legion_enlarge_capacity : tos_base
{
    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "enlarge_capacity"; } }
    public override string Name { get { return "tos_legion_enlarge_capacity"; } }
    public override int Id { get { return 655383; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
