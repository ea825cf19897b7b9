/*
 * Serializes the legion set_leader message by writing the 8-byte corps_id and then the inherited
 * sid, the layout kick_corps also uses.
 */
using System.IO;

internal class tos_legion_set_leader : tos_base
{
    public long corps_id;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "set_leader"; } }
    public override string Name { get { return "tos_legion_set_leader"; } }
    public override int Id { get { return 655374; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.corps_id);
        bw.Write(this.sid);
    }
}
