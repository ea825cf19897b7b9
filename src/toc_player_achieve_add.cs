/// <summary>An achievement the player has newly opened.</summary>
internal class toc_player_achieve_add : toc_base {
    public p_achievement data;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "achieve_add"; } }
    public override string Name { get { return "toc_player_achieve_add"; } }
    public override int Id { get { return 131172; } }

    public override void Load(System.IO.BinaryReader br) {
        // A new p_achievement is filled from two 4-byte integers, id then stat, and then assigned
        // to data. With sid the body is 12 bytes, the same as toc_player_achieve_update.
        p_achievement __data1 = new p_achievement();
        __data1.id = br.ReadInt32();
        __data1.stat = br.ReadInt32();
        data = __data1;
        sid = br.ReadUInt32();
    }
}
