/*
 * Serializes the fight update_actor_type message: the 4-byte actor_type comes before the inherited
 * sid in the written bytes.
 */
using System.IO;

internal class tos_fight_update_actor_type : tos_base
{
    public int actor_type;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "update_actor_type"; } }
    public override string Name { get { return "tos_fight_update_actor_type"; } }
    public override int Id { get { return 262234; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.actor_type);
        bw.Write(this.sid);
    }
}
