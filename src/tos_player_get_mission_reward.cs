/*
 * Player get_mission_reward request. Save writes mission_id as a four-byte int and then sid, in
 * that fixed order, with no other payload.
 */
using System.IO;

internal class tos_player_get_mission_reward : tos_base
{
    public int mission_id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "get_mission_reward"; } }
    public override string Name { get { return "tos_player_get_mission_reward"; } }
    public override int Id { get { return 131184; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.mission_id);
        bw.Write(this.sid);
    }
}
