/// <summary>The player's missions.</summary>
internal class toc_player_mission_data : toc_base {
    /// <summary>
    /// This array is replaced wholesale on each Load, never merged with an earlier one.
    /// </summary>
    public p_mission_data_toc[] missions;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "mission_data"; } }
    public override string Name { get { return "toc_player_mission_data"; } }
    public override int Id { get { return 131182; } }

    public override void Load(System.IO.BinaryReader br) {
        // Each mission is exactly 12 bytes (id, status, progress), so a count of n consumes 2 +
        // 12n bytes before sid. For example, 3 missions take 38 bytes.
        int __missions1_cnt = br.ReadUInt16();
        p_mission_data_toc[] __missions1 = new p_mission_data_toc[__missions1_cnt];
        for (int __i1 = 0; __i1 < __missions1_cnt; ++__i1) {
            p_mission_data_toc __data2 = new p_mission_data_toc();
            __data2.id = br.ReadInt32();
            __data2.status = br.ReadInt32();
            __data2.progress = br.ReadInt32();
            __missions1[__i1] = __data2;
        }
        missions = __missions1;
        sid = br.ReadUInt32();
    }
}
