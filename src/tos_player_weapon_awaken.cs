/*
 * Player message keyed weapon_awaken, id 131091; Save writes weapon_uid as an 8-byte long, then
 * the base class's sid.
 */
using System.IO;

internal class tos_player_weapon_awaken : tos_base
{
    public long weapon_uid;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "weapon_awaken"; } }
    public override string Name { get { return "tos_player_weapon_awaken"; } }
    public override int Id { get { return 131091; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.weapon_uid);
        bw.Write(this.sid);
    }
}
