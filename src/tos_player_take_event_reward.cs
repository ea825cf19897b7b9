/*
 * Player take_event_reward request. Save writes event_id as a four-byte int followed by sid, in
 * that fixed order.
 */
using System.IO;

internal class tos_player_take_event_reward : tos_base
{
    public int event_id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "take_event_reward"; } }
    public override string Name { get { return "tos_player_take_event_reward"; } }
    public override int Id { get { return 131179; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.event_id);
        bw.Write(this.sid);
    }
}
