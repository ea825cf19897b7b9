/*
 * Serializes the fight select_zombie message; its layout matches select_role, a 4-byte index then
 * sid, so only Id and Key distinguish them.
 */
using System.IO;

internal class tos_fight_select_zombie : tos_base
{
    public int index;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "select_zombie"; } }
    public override string Name { get { return "tos_fight_select_zombie"; } }
    public override int Id { get { return 262225; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.index);
        bw.Write(this.sid);
    }
}
