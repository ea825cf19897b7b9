/// <summary>Strengthen state of every weapon.</summary>
internal class toc_player_weapon_strengthen_data : toc_base {
    public p_weapon_strength_info_toc[] strengthen_list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "weapon_strengthen_data"; } }
    public override string Name { get { return "toc_player_weapon_strengthen_data"; } }
    public override int Id { get { return 131087; } }

    /// <summary>
    /// Each entry is four Int32 values (weapon_id, level, state, cur_exp) followed by a nested
    /// awaken record. The layout matches toc_player_weapon_strengthen_info, which reads a single
    /// entry.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        int __strengthen_list1_cnt = br.ReadUInt16();
        p_weapon_strength_info_toc[] __strengthen_list1 = new p_weapon_strength_info_toc[__strengthen_list1_cnt];
        for (int __i1 = 0; __i1 < __strengthen_list1_cnt; ++__i1) {
            p_weapon_strength_info_toc __data2 = new p_weapon_strength_info_toc();
            __data2.weapon_id = br.ReadInt32();
            __data2.level = br.ReadInt32();
            __data2.state = br.ReadInt32();
            __data2.cur_exp = br.ReadInt32();
            // The awaken record is level and times, then its own UInt16-counted props list, so
            // entry size varies. For example, 2 props make an entry 16 + 8 + 2 + 8 = 34 bytes.
            p_awaken_data __data3 = new p_awaken_data();
            __data3.level = br.ReadInt32();
            __data3.times = br.ReadInt32();
            int __props4_cnt = br.ReadUInt16();
            int[] __props4 = new int[__props4_cnt];
            for (int __i4 = 0; __i4 < __props4_cnt; ++__i4) {
                __props4[__i4] = br.ReadInt32();
            }
            __data3.props = __props4;
            __data2.awaken_data = __data3;
            __strengthen_list1[__i1] = __data2;
        }
        // The list is assigned after all entries are read, and a count of 0 gives an empty list.
        strengthen_list = __strengthen_list1;
        sid = br.ReadUInt32();
    }
}
