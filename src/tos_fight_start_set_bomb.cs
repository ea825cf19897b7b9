/*
 * Serializes the fight start_set_bomb message: the 4-byte point, then x, y and z as three 4-byte
 * floats, then the inherited sid. The coordinates follow the same x, y, z order that throw_cfour
 * uses.
 */
using System.IO;

internal class tos_fight_start_set_bomb : tos_base
{
    public int point;
    public float x;
    public float y;
    public float z;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "start_set_bomb"; } }
    public override string Name { get { return "tos_fight_start_set_bomb"; } }
    public override int Id { get { return 262156; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.point);
        bw.Write(this.x);
        bw.Write(this.y);
        bw.Write(this.z);
        bw.Write(this.sid);
    }
}
