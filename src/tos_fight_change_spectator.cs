/*
 * Serializes the fight change_spectator message: the 4-byte actor_id is written first and the
 * inherited sid after it.
 */
using System.IO;

internal class tos_fight_change_spectator : tos_base
{
    public int actor_id;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "change_spectator"; } }
    public override string Name { get { return "tos_fight_change_spectator"; } }
    public override int Id { get { return 262264; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.actor_id);
        bw.Write(this.sid);
    }
}
