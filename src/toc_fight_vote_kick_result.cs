/// <summary>Kick vote result.</summary>
internal class toc_fight_vote_kick_result : toc_base {
    public bool is_kicked;
    public int kicked_player_id;
    public string kicked_player_name;
    public int pro;
    public int con;
    public string reason;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "vote_kick_result"; } }
    public override string Name { get { return "toc_fight_vote_kick_result"; } }
    public override int Id { get { return 262189; } }

    /// <summary>
    /// Layout: a 1-byte is_kicked (any nonzero byte reads as true), a 4-byte kicked_player_id, a
    /// LoadString name, pro and con, a LoadString reason, then sid. Both strings vary in length, so
    /// every later field depends on LoadString consuming exactly its own bytes.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        is_kicked = br.ReadBoolean();
        kicked_player_id = br.ReadInt32();
        kicked_player_name = toc_base.LoadString(br);
        pro = br.ReadInt32();
        con = br.ReadInt32();
        reason = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
