/*
 * Serializes the fight reload message: reloadTime as a 4-byte float, reloadConut as a 4-byte int,
 * then the inherited sid. The float must stay ahead of the count.
 */
using System.IO;

internal class tos_fight_reload : tos_base
{
    public float reloadTime;
    public int reloadConut;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "reload"; } }
    public override string Name { get { return "tos_fight_reload"; } }
    public override int Id { get { return 262165; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.reloadTime);
        bw.Write(this.reloadConut);
        bw.Write(this.sid);
    }
}
