/// <summary>The contents of an opened gift bag.</summary>
internal class toc_player_use_giftbag : toc_base {
    public int giftbag_id;
    public gift_item[] item_list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "use_giftbag"; } }
    public override string Name { get { return "toc_player_use_giftbag"; } }
    public override int Id { get { return 131190; } }

    /// <summary>
    /// Reads giftbag_id, then a UInt16-counted item list, then sid. A count of 0 leaves item_list
    /// empty.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        giftbag_id = br.ReadInt32();
        int __item_list1_cnt = br.ReadUInt16();
        gift_item[] __item_list1 = new gift_item[__item_list1_cnt];
        for (int __i1 = 0; __i1 < __item_list1_cnt; ++__i1) {
            gift_item __data2 = new gift_item();
            __data2.item_id = br.ReadInt32();
            __data2.item_cnt = br.ReadInt32();
            // days is a 4-byte float from ReadSingle, so fractional values such as 0.5 survive.
            // Each entry takes 12 bytes in all.
            __data2.days = br.ReadSingle();
            __item_list1[__i1] = __data2;
        }
        item_list = __item_list1;
        sid = br.ReadUInt32();
    }

    /// <summary>
    /// Holds one gift entry exactly as read: id, count and days.
    /// </summary>
    public class gift_item {
        public int item_id;
        public int item_cnt;
        public float days;
    }
}
