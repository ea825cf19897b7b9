/*
 * Legionwar eminentors request that carries no fields. Save writes only sid, so the message is
 * told apart from the others by its Id alone.
 */
using System.IO;

internal class tos_legionwar_eminentors : tos_base
{
    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "eminentors"; } }
    public override string Name { get { return "tos_legionwar_eminentors"; } }
    public override int Id { get { return 720906; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
