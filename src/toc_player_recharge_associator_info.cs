/// <summary>The membership kinds and their end times.</summary>
internal class toc_player_recharge_associator_info : toc_base {
    public p_recharge_associator_info[] recharge_associator_info;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "recharge_associator_info"; } }
    public override string Name { get { return "toc_player_recharge_associator_info"; } }
    public override int Id { get { return 131137; } }

    /// <summary>
    /// The wire layout is a UInt16 count, then two Int32 values per entry (associator_type, then
    /// associator_guarantee), then the trailing sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        // A count of 0 gives an empty array. Each entry takes 8 bytes, so a count of 3 consumes 24
        // bytes before sid.
        int __recharge_associator_info1_cnt = br.ReadUInt16();
        p_recharge_associator_info[] __recharge_associator_info1 = new p_recharge_associator_info[__recharge_associator_info1_cnt];
        for (int __i1 = 0; __i1 < __recharge_associator_info1_cnt; ++__i1) {
            p_recharge_associator_info __data2 = new p_recharge_associator_info();
            __data2.associator_type = br.ReadInt32();
            __data2.associator_guarantee = br.ReadInt32();
            __recharge_associator_info1[__i1] = __data2;
        }
        // The array is set only after every entry is read, so a stream that ends early throws and
        // leaves the previous array unchanged.
        recharge_associator_info = __recharge_associator_info1;
        sid = br.ReadUInt32();
    }
}
