/*
 * Writes the fight game_shop message: Save outputs shop_id as a 4-byte int and then the inherited
 * sid.
 */
using System.IO;

internal class tos_fight_game_shop : tos_base
{
    public int shop_id;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "game_shop"; } }
    public override string Name { get { return "tos_fight_game_shop"; } }
    public override int Id { get { return 262218; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.shop_id);
        bw.Write(this.sid);
    }
}
