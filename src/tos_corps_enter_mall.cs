/*
 * Serializes the corps enter_mall message; with no fields of its own, Save writes only the
 * inherited sid.
 */
using System.IO;

internal class tos_corps_enter_mall : tos_base
{
    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "enter_mall"; } }
    public override string Name { get { return "tos_corps_enter_mall"; } }
    public override int Id { get { return 458781; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
