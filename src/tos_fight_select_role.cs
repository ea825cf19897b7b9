/*
 * Serializes the fight select_role message: index as a 4-byte int, then the inherited sid, the
 * same layout as select_zombie.
 */
using System.IO;

internal class tos_fight_select_role : tos_base
{
    public int index;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "select_role"; } }
    public override string Name { get { return "tos_fight_select_role"; } }
    public override int Id { get { return 262239; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.index);
        bw.Write(this.sid);
    }
}
