/*
 * Legionwar start_match request that carries no payload. Save writes only sid, so nothing beyond
 * the inherited state needs setting before it is sent.
 */
using System.IO;

internal class tos_legionwar_start_match : tos_base
{
    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "start_match"; } }
    public override string Name { get { return "tos_legionwar_start_match"; } }
    public override int Id { get { return 720903; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
