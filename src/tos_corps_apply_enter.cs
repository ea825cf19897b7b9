/*
 * Writes the corps apply_enter message as the 8-byte corps_id followed by the inherited sid;
 * swapping the two writes would change the byte layout.
 */
using System.IO;

internal class tos_corps_apply_enter : tos_base
{
    public long corps_id;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "apply_enter"; } }
    public override string Name { get { return "tos_corps_apply_enter"; } }
    public override int Id { get { return 458758; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.corps_id);
        bw.Write(this.sid);
    }
}
