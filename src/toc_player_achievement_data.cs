/// <summary>All the player's achievements and their state.</summary>
internal class toc_player_achievement_data : toc_base {
    /// <summary>
    /// One entry per achievement, in the order they were sent. After Load it may be empty but is
    /// never null.
    /// </summary>
    public p_achievement[] list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "achievement_data"; } }
    public override string Name { get { return "toc_player_achievement_data"; } }
    public override int Id { get { return 131170; } }

    public override void Load(System.IO.BinaryReader br) {
        // A UInt16 count comes first, then id and stat for each entry, 8 bytes per entry. For
        // example, 3 entries give 2+24 bytes before sid, 30 bytes in all.
        int __list1_cnt = br.ReadUInt16();
        p_achievement[] __list1 = new p_achievement[__list1_cnt];
        for (int __i1 = 0; __i1 < __list1_cnt; ++__i1) {
            p_achievement __data2 = new p_achievement();
            __data2.id = br.ReadInt32();
            __data2.stat = br.ReadInt32();
            __list1[__i1] = __data2;
        }
        list = __list1;
        sid = br.ReadUInt32();
    }
}
