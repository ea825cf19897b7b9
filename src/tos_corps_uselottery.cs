/*
 * Serializes the corps uselottery message, which declares no fields, so Save emits just the
 * inherited sid.
 */
using System.IO;

internal class tos_corps_uselottery : tos_base
{
    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "uselottery"; } }
    public override string Name { get { return "tos_corps_uselottery"; } }
    public override int Id { get { return 458778; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
