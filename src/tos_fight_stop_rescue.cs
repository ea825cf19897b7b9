/*
 * Serializes the fight stop_rescue message; unlike start_rescue it sends no actor value, only the
 * inherited sid.
 */
using System.IO;

internal class tos_fight_stop_rescue : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "stop_rescue"; } }
    public override string Name { get { return "tos_fight_stop_rescue"; } }
    public override int Id { get { return 262191; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
