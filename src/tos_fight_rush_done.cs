/*
 * Serializes the fight rush_done message; no payload fields exist, so Save writes only the
 * inherited sid.
 */
using System.IO;

internal class tos_fight_rush_done : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "rush_done"; } }
    public override string Name { get { return "tos_fight_rush_done"; } }
    public override int Id { get { return 262243; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
