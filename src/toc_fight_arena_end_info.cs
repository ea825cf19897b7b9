/// <summary>The camp that won the arena round.</summary>
internal class toc_fight_arena_end_info : toc_base {
    public int camp;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "arena_end_info"; } }
    public override string Name { get { return "toc_fight_arena_end_info"; } }
    public override int Id { get { return 262210; } }

    public override void Load(System.IO.BinaryReader br) {
        // The only payload is camp, a four-byte int; the camp field of p_fight_role and
        // p_result_player has the same int type.
        camp = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
