/// <summary>Reward counts used today for a game type.</summary>
internal class toc_player_game_reward_times : toc_base {
    public string game_type;
    public int partake_reward;
    public int win_reward;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "game_reward_times"; } }
    public override string Name { get { return "toc_player_game_reward_times"; } }
    public override int Id { get { return 131162; } }

    /// <summary>
    /// game_type is a string read first, so the two 32-bit counts start at a variable offset after
    /// it. partake_reward precedes win_reward, and since both are integers a swap would go
    /// unnoticed.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        game_type = toc_base.LoadString(br);
        partake_reward = br.ReadInt32();
        win_reward = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
