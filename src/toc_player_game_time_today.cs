/// <summary>Time played today and the anti-addiction state.</summary>
internal class toc_player_game_time_today : toc_base {
    public int anti_addiction;
    public int game_time;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "game_time_today"; } }
    public override string Name { get { return "toc_player_game_time_today"; } }
    public override int Id { get { return 131195; } }

    /// <summary>
    /// Twelve bytes: anti_addiction, then game_time, then sid. Both first values are signed 32-bit,
    /// and Load keeps them as sent without checking any range.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        anti_addiction = br.ReadInt32();
        game_time = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
