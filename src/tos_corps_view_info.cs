/*
 * Serializes the corps view_info message: Save writes the 8-byte corps_id and then the inherited
 * sid, the same layout as apply_enter.
 */
using System.IO;

internal class tos_corps_view_info : tos_base
{
    public long corps_id;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "view_info"; } }
    public override string Name { get { return "tos_corps_view_info"; } }
    public override int Id { get { return 458769; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.corps_id);
        bw.Write(this.sid);
    }
}
