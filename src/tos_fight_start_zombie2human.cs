/*
 * Serializes the fight start_zombie2human message; no fields are declared, so Save writes only the
 * inherited sid.
 */
using System.IO;

internal class tos_fight_start_zombie2human : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "start_zombie2human"; } }
    public override string Name { get { return "tos_fight_start_zombie2human"; } }
    public override int Id { get { return 262223; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
