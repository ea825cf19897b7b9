/*
 * Serializes the corps donate_info message, which has no fields of its own, so Save emits only the
 * inherited sid.
 */
using System.IO;

internal class tos_corps_donate_info : tos_base
{
    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "donate_info"; } }
    public override string Name { get { return "tos_corps_donate_info"; } }
    public override int Id { get { return 458780; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
