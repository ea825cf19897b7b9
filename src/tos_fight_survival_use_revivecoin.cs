/*
 * Serializes the fight survival_use_revivecoin message: Save writes the 4-byte actor value first
 * and then the inherited sid, the same shape as start_rescue.
 */
using System.IO;

internal class tos_fight_survival_use_revivecoin : tos_base
{
    public int actor;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "survival_use_revivecoin"; } }
    public override string Name { get { return "tos_fight_survival_use_revivecoin"; } }
    public override int Id { get { return 262194; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.actor);
        bw.Write(this.sid);
    }
}
