using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot before player.game_time_today (131195).
internal class tos_player_refresh_online_time : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "refresh_online_time"; } }
    public override string Name { get { return "tos_player_refresh_online_time"; } }
    public override int Id { get { return 131194; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
