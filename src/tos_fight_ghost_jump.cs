/*
 * Serializes the fight ghost_jump message: BinaryWriter stores the visible flag as a single byte,
 * 1 for true and 0 for false, before the inherited sid.
 */
using System.IO;

internal class tos_fight_ghost_jump : tos_base
{
    public bool visible;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "ghost_jump"; } }
    public override string Name { get { return "tos_fight_ghost_jump"; } }
    public override int Id { get { return 262241; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.visible);
        bw.Write(this.sid);
    }
}
