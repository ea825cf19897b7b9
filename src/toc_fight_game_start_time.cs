/// <summary>Timestamp at which the game starts.</summary>
internal class toc_fight_game_start_time : toc_base {
    /// <summary>
    /// time is a signed 32-bit int, read with ReadInt32 before the four-byte sid.
    /// </summary>
    public int time;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "game_start_time"; } }
    public override string Name { get { return "toc_fight_game_start_time"; } }
    public override int Id { get { return 262251; } }

    public override void Load(System.IO.BinaryReader br) {
        time = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
