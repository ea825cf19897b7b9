/*
 * Serializes the corps get_activeness_reward message by writing the 4-byte reward_id and then the
 * inherited sid, an order any reader must match.
 */
using System.IO;

internal class tos_corps_get_activeness_reward : tos_base
{
    public int reward_id;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "get_activeness_reward"; } }
    public override string Name { get { return "tos_corps_get_activeness_reward"; } }
    public override int Id { get { return 458786; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.reward_id);
        bw.Write(this.sid);
    }
}
