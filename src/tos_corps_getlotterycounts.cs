/*
 * Serializes the corps getlotterycounts message, which has no fields, so its Save writes just the
 * inherited sid.
 */
using System.IO;

internal class tos_corps_getlotterycounts : tos_base
{
    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "getlotterycounts"; } }
    public override string Name { get { return "tos_corps_getlotterycounts"; } }
    public override int Id { get { return 458776; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
