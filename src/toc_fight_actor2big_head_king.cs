/// <summary>An actor has become a big-head king.</summary>
internal class toc_fight_actor2big_head_king : toc_base {
    public int actor;
    public int king_index;
    public int max_heros;
    public int hero_need_king;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "actor2big_head_king"; } }
    public override string Name { get { return "toc_fight_actor2big_head_king"; } }
    public override int Id { get { return 262235; } }

    public override void Load(System.IO.BinaryReader br) {
        // Reads four ints in declaration order, sixteen bytes, then the four-byte sid. max_heros
        // and hero_need_king come after actor and king_index, so none of the four can be skipped.
        actor = br.ReadInt32();
        king_index = br.ReadInt32();
        max_heros = br.ReadInt32();
        hero_need_king = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
