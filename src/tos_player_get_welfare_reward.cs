/*
 * Player get_welfare_reward request. Save writes id as a four-byte int followed by sid, the same
 * shape as get_achieve_reward but under a different Id.
 */
using System.IO;

internal class tos_player_get_welfare_reward : tos_base
{
    public int id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "get_welfare_reward"; } }
    public override string Name { get { return "tos_player_get_welfare_reward"; } }
    public override int Id { get { return 131108; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
