/*
 * Serializes the legion kick_corps message: the 8-byte corps_id is written first, then the
 * inherited sid.
 */
using System.IO;

internal class tos_legion_kick_corps : tos_base
{
    public long corps_id;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "kick_corps"; } }
    public override string Name { get { return "tos_legion_kick_corps"; } }
    public override int Id { get { return 655375; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.corps_id);
        bw.Write(this.sid);
    }
}
