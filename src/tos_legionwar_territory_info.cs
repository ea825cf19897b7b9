/*
 * Legionwar territory_info request for one territory. Save writes id as a four-byte int and then
 * sid. The id field is separate from the Id property.
 */
using System.IO;

internal class tos_legionwar_territory_info : tos_base
{
    public int id;

    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "territory_info"; } }
    public override string Name { get { return "tos_legionwar_territory_info"; } }
    public override int Id { get { return 720904; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
