/*
 * Player double_game_reward request without a payload. Save writes only sid, so the receiver knows
 * the request only by its Id.
 */
using System.IO;

internal class tos_player_double_game_reward : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "double_game_reward"; } }
    public override string Name { get { return "tos_player_double_game_reward"; } }
    public override int Id { get { return 131113; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
