/*
 * Serializes the fight weapon_motion message: weapon_id and motion are written as two consecutive
 * 4-byte ints, weapon_id first, then the inherited sid.
 */
using System.IO;

internal class tos_fight_weapon_motion : tos_base
{
    public int weapon_id;
    public int motion;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "weapon_motion"; } }
    public override string Name { get { return "tos_fight_weapon_motion"; } }
    public override int Id { get { return 262216; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.weapon_id);
        bw.Write(this.motion);
        bw.Write(this.sid);
    }
}
