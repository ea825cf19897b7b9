/*
 * Serializes the fight throw_weapon message with the throw_cfour layout: pos is split into x, y
 * and z, each a 4-byte float, and the inherited sid is written last.
 */
using System.IO;
using Vector3 = UnityEngine.Vector3;

internal class tos_fight_throw_weapon : tos_base
{
    public Vector3 pos;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "throw_weapon"; } }
    public override string Name { get { return "tos_fight_throw_weapon"; } }
    public override int Id { get { return 262208; } }

    public override void Save(BinaryWriter bw)
    {
        Vector3 pos_v = this.pos;
        bw.Write(pos_v.x);
        bw.Write(pos_v.y);
        bw.Write(pos_v.z);
        bw.Write(this.sid);
    }
}
