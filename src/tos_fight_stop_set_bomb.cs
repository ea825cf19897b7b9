/*
 * Serializes the fight stop_set_bomb message; unlike start_set_bomb it carries no point or
 * coordinates, only the inherited sid.
 */
using System.IO;

internal class tos_fight_stop_set_bomb : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "stop_set_bomb"; } }
    public override string Name { get { return "tos_fight_stop_set_bomb"; } }
    public override int Id { get { return 262157; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
