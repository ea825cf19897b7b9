/*
 * Legionwar my_info request with no fields of its own. Save writes only sid, and the Id is left to
 * distinguish this request from the others.
 */
using System.IO;

internal class tos_legionwar_my_info : tos_base
{
    public override string Typ { get { return "legionwar"; } }
    public override string Key { get { return "my_info"; } }
    public override string Name { get { return "tos_legionwar_my_info"; } }
    public override int Id { get { return 720900; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
