/*
 * Serializes the fight start_rescue message: Save writes the 4-byte actor value and then the
 * inherited sid, in that fixed order.
 */
using System.IO;

internal class tos_fight_start_rescue : tos_base
{
    public int actor;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "start_rescue"; } }
    public override string Name { get { return "tos_fight_start_rescue"; } }
    public override int Id { get { return 262190; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.actor);
        bw.Write(this.sid);
    }
}
