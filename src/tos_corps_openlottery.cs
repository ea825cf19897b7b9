/*
 * Writes the corps openlottery message; Save emits only the inherited sid because the class
 * declares no payload fields.
 */
using System.IO;

internal class tos_corps_openlottery : tos_base
{
    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "openlottery"; } }
    public override string Name { get { return "tos_corps_openlottery"; } }
    public override int Id { get { return 458777; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
