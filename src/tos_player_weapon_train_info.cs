/*
 * Player message keyed weapon_train_info, id 131088, with no fields of its own; Save writes only
 * the base class's sid.
 */
using System.IO;

internal class tos_player_weapon_train_info : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "weapon_train_info"; } }
    public override string Name { get { return "tos_player_weapon_train_info"; } }
    public override int Id { get { return 131088; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
