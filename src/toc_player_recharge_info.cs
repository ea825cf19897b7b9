/// <summary>Recharge ids already bought.</summary>
internal class toc_player_recharge_info : toc_base {
    public int[] recharge_id_list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "recharge_info"; } }
    public override string Name { get { return "toc_player_recharge_info"; } }
    public override int Id { get { return 131136; } }

    public override void Load(System.IO.BinaryReader br) {
        // A UInt16 count is followed by that many Int32 ids. A count of 0 yields an empty array,
        // not null.
        int __recharge_id_list1_cnt = br.ReadUInt16();
        int[] __recharge_id_list1 = new int[__recharge_id_list1_cnt];
        for (int __i1 = 0; __i1 < __recharge_id_list1_cnt; ++__i1) {
            __recharge_id_list1[__i1] = br.ReadInt32();
        }
        recharge_id_list = __recharge_id_list1;
        // sid is always the last four bytes read, after the whole list.
        sid = br.ReadUInt32();
    }
}
