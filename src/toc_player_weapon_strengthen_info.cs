/// <summary>Strengthen state of one weapon.</summary>
internal class toc_player_weapon_strengthen_info : toc_base {
    public p_weapon_strength_info_toc info;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "weapon_strengthen_info"; } }
    public override string Name { get { return "toc_player_weapon_strengthen_info"; } }
    public override int Id { get { return 131110; } }

    /// <summary>
    /// Reads one strength record, with the same field order as each entry of
    /// toc_player_weapon_strengthen_data, then sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        p_weapon_strength_info_toc __data1 = new p_weapon_strength_info_toc();
        __data1.weapon_id = br.ReadInt32();
        __data1.level = br.ReadInt32();
        __data1.state = br.ReadInt32();
        __data1.cur_exp = br.ReadInt32();
        // The nested awaken record is built first and attached to awaken_data only after its props
        // list is complete.
        p_awaken_data __data2 = new p_awaken_data();
        __data2.level = br.ReadInt32();
        __data2.times = br.ReadInt32();
        // A props count of 0 gives an empty array. Otherwise, that many Int32 values follow before
        // sid.
        int __props3_cnt = br.ReadUInt16();
        int[] __props3 = new int[__props3_cnt];
        for (int __i3 = 0; __i3 < __props3_cnt; ++__i3) {
            __props3[__i3] = br.ReadInt32();
        }
        __data2.props = __props3;
        __data1.awaken_data = __data2;
        info = __data1;
        sid = br.ReadUInt32();
    }
}
