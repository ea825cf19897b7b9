/*
 * Legionwar legion_officers request that names one legion. Save writes legion_id as a four-byte
 * int before sid, and that order fixes the byte layout.
 */
using System.IO;

internal class tos_legionwar_legion_officers : tos_base
{
    public int legion_id;

    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "legion_officers"; } }
    public override string Name { get { return "tos_legionwar_legion_officers"; } }
    public override int Id { get { return 720905; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.legion_id);
        bw.Write(this.sid);
    }
}
