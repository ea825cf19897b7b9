/*
 * Player message keyed upgrade_weapon_strengthen_state, id 131092; Save writes weapon_uid as a
 * 4-byte int and then the base class's sid.
 */
using System.IO;

internal class tos_player_upgrade_weapon_strengthen_state : tos_base
{
    public int weapon_uid;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "upgrade_weapon_strengthen_state"; } }
    public override string Name { get { return "tos_player_upgrade_weapon_strengthen_state"; } }
    public override int Id { get { return 131092; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.weapon_uid);
        bw.Write(this.sid);
    }
}
