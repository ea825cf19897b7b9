/*
 * Legionwar fighter_ranks request. Save writes page as a four-byte int and then sid, the same
 * layout as the corps_ranks request but under a different Id.
 */
using System.IO;

internal class tos_legionwar_fighter_ranks : tos_base
{
    public int page;

    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "fighter_ranks"; } }
    public override string Name { get { return "tos_legionwar_fighter_ranks"; } }
    public override int Id { get { return 720898; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.page);
        bw.Write(this.sid);
    }
}
