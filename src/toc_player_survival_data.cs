/// <summary>Survival rewards taken today and the best level of each survival type.</summary>
internal class toc_player_survival_data : toc_base {
    public int daily_reward_cnt;
    public p_survival_type_data[] types_data;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "survival_data"; } }
    public override string Name { get { return "toc_player_survival_data"; } }
    public override int Id { get { return 131177; } }

    /// <summary>
    /// Reads daily_reward_cnt, then a UInt16-counted list of survival types, then sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        daily_reward_cnt = br.ReadInt32();
        int __types_data1_cnt = br.ReadUInt16();
        p_survival_type_data[] __types_data1 = new p_survival_type_data[__types_data1_cnt];
        for (int __i1 = 0; __i1 < __types_data1_cnt; ++__i1) {
            p_survival_type_data __data2 = new p_survival_type_data();
            // Each type entry is a string read by toc_base.LoadString followed by an Int32
            // top_level. Its size therefore varies with the string, and entries cannot be skipped
            // without reading them.
            __data2.type = toc_base.LoadString(br);
            __data2.top_level = br.ReadInt32();
            __types_data1[__i1] = __data2;
        }
        // The array is assigned only after every entry is read, and a count of 0 gives an empty
        // array.
        types_data = __types_data1;
        sid = br.ReadUInt32();
    }
}
