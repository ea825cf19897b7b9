/// <summary>Extra reward from doubling the last game reward.</summary>
internal class toc_player_double_game_reward : toc_base {
    public int times;
    public int exp;
    public int coin;
    public int medal;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "double_game_reward"; } }
    public override string Name { get { return "toc_player_double_game_reward"; } }
    public override int Id { get { return 131113; } }

    /// <summary>
    /// Five 32-bit reads, 20 bytes in all, in the order times, exp, coin, medal, sid. The four
    /// rewards are signed and sid is unsigned.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        times = br.ReadInt32();
        exp = br.ReadInt32();
        coin = br.ReadInt32();
        medal = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
