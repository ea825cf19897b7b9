/// <summary>A spectator left the fight.</summary>
internal class toc_fight_leave_spectator : toc_base {
    public long player_id;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "leave_spectator"; } }
    public override string Name { get { return "toc_fight_leave_spectator"; } }
    public override int Id { get { return 262185; } }

    /// <summary>
    /// Reads the 8-byte player_id and then the 4-byte sid, in that order. If the stream holds fewer
    /// than 12 bytes, BinaryReader throws at its end.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        player_id = br.ReadInt64();
        sid = br.ReadUInt32();
    }
}
