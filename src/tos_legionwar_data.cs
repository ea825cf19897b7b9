/*
 * Legionwar data request with no payload of its own. Save writes only the inherited sid, so the
 * body is just that one value.
 */
using System.IO;

internal class tos_legionwar_data : tos_base
{
    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "data"; } }
    public override string Name { get { return "tos_legionwar_data"; } }
    public override int Id { get { return 720897; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
