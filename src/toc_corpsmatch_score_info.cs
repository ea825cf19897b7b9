/// <summary>Corps match scores and the rounds left this week.</summary>
internal class toc_corpsmatch_score_info : toc_base {
    public int corps_score;
    public int player_score;
    public int remain_rounds;

    public override string Typ { get { return "corpsmatch"; } }
    public override string Key { get { return "score_info"; } }
    public override string Name { get { return "toc_corpsmatch_score_info"; } }
    public override int Id { get { return 524289; } }

    public override void Load(System.IO.BinaryReader br) {
        // Three ints, then sid: twelve bytes plus four. If a message carries fewer bytes,
        // BinaryReader throws EndOfStreamException before sid is set, leaving the fields read so
        // far already assigned.
        corps_score = br.ReadInt32();
        player_score = br.ReadInt32();
        remain_rounds = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
