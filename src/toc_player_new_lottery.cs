/// <summary>State or draw result of one lottery type.</summary>
internal class toc_player_new_lottery : toc_base {
    public int lottery_type;
    public int time;
    public int buy_cnt;
    public int point;
    public int free_time;
    public ItemInfo[] items;
    public bool[] exists;
    public int[] his_items;
    public int[] king_lottery_get;
    public string[] lucky_list;
    public string[] recent_list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "new_lottery"; } }
    public override string Name { get { return "toc_player_new_lottery"; } }
    public override int Id { get { return 131142; } }

    /// <summary>
    /// Reads five fixed integers, then six counted lists strictly in the order items, exists,
    /// his_items, king_lottery_get, lucky_list, recent_list, then sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        lottery_type = br.ReadInt32();
        time = br.ReadInt32();
        buy_cnt = br.ReadInt32();
        point = br.ReadInt32();
        free_time = br.ReadInt32();
        int __items1_cnt = br.ReadUInt16();
        ItemInfo[] __items1 = new ItemInfo[__items1_cnt];
        for (int __i1 = 0; __i1 < __items1_cnt; ++__i1) {
            // Items use the same 12-byte ItemInfo layout as game rewards: two integers and a
            // float.
            ItemInfo __data2 = new ItemInfo();
            __data2.ID = br.ReadInt32();
            __data2.cnt = br.ReadInt32();
            __data2.day = br.ReadSingle();
            __items1[__i1] = __data2;
        }
        items = __items1;
        // exists has its own count, and Load does not force it to match items.Length. Each flag is
        // one byte, with nonzero read as true.
        int __exists3_cnt = br.ReadUInt16();
        bool[] __exists3 = new bool[__exists3_cnt];
        for (int __i3 = 0; __i3 < __exists3_cnt; ++__i3) {
            __exists3[__i3] = br.ReadBoolean();
        }
        exists = __exists3;
        // For example, his_items with 3 values followed by an empty king_lottery_get take 2 + 12 +
        // 2 = 16 bytes together.
        int __his_items4_cnt = br.ReadUInt16();
        int[] __his_items4 = new int[__his_items4_cnt];
        for (int __i4 = 0; __i4 < __his_items4_cnt; ++__i4) {
            __his_items4[__i4] = br.ReadInt32();
        }
        his_items = __his_items4;
        int __king_lottery_get5_cnt = br.ReadUInt16();
        int[] __king_lottery_get5 = new int[__king_lottery_get5_cnt];
        for (int __i5 = 0; __i5 < __king_lottery_get5_cnt; ++__i5) {
            __king_lottery_get5[__i5] = br.ReadInt32();
        }
        king_lottery_get = __king_lottery_get5;
        // String lists are read element by element through toc_base.LoadString, so their byte size
        // depends on each string. An empty list still gives a zero-length array.
        int __lucky_list6_cnt = br.ReadUInt16();
        string[] __lucky_list6 = new string[__lucky_list6_cnt];
        for (int __i6 = 0; __i6 < __lucky_list6_cnt; ++__i6) {
            __lucky_list6[__i6] = toc_base.LoadString(br);
        }
        lucky_list = __lucky_list6;
        int __recent_list7_cnt = br.ReadUInt16();
        string[] __recent_list7 = new string[__recent_list7_cnt];
        for (int __i7 = 0; __i7 < __recent_list7_cnt; ++__i7) {
            __recent_list7[__i7] = toc_base.LoadString(br);
        }
        recent_list = __recent_list7;
        sid = br.ReadUInt32();
    }
}
