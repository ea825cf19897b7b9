/*
 * Serializes the fight atk_wrong message; it has no fields, so Save writes only the inherited sid.
 */
using System.IO;

internal class tos_fight_atk_wrong : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "atk_wrong"; } }
    public override string Name { get { return "tos_fight_atk_wrong"; } }
    public override int Id { get { return 262203; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
