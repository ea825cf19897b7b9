/*
 * Legionwar get_reward request with no fields. Save writes only sid, so the receiver can tell this
 * request apart only by its Id.
 */
using System.IO;

internal class tos_legionwar_get_reward : tos_base
{
    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "get_reward"; } }
    public override string Name { get { return "tos_legionwar_get_reward"; } }
    public override int Id { get { return 720901; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
