/// <summary>A new item in the depot.</summary>
internal class toc_item_new : toc_base {
    /// <summary>
    /// A fresh p_item is built on each Load, so loading again replaces the reference instead of
    /// editing the earlier object.
    /// </summary>
    public p_item item;
    public int reason;

    public override string Typ { get { return "item"; } }
    public override string Key { get { return "new"; } }
    public override string Name { get { return "toc_item_new"; } }
    public override int Id { get { return 196609; } }

    /// <summary>
    /// Reads uid, item_id, item_cnt, create_time, time_limit, accessory_values, durability and
    /// is_arsenal, then reason and sid. With 2 accessory values the body is 20+2+8+4+1+4+4 = 43
    /// bytes.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        p_item __data1 = new p_item();
        __data1.uid = br.ReadInt32();
        __data1.item_id = br.ReadInt32();
        __data1.item_cnt = br.ReadInt32();
        __data1.create_time = br.ReadUInt32();
        __data1.time_limit = br.ReadUInt32();
        // accessory_values starts with a UInt16 count, followed by that many 4-byte integers. A
        // count of zero gives an empty array, not null.
        int __accessory_values2_cnt = br.ReadUInt16();
        int[] __accessory_values2 = new int[__accessory_values2_cnt];
        for (int __i2 = 0; __i2 < __accessory_values2_cnt; ++__i2) {
            __accessory_values2[__i2] = br.ReadInt32();
        }
        __data1.accessory_values = __accessory_values2;
        __data1.durability = br.ReadInt32();
        __data1.is_arsenal = br.ReadBoolean();
        item = __data1;
        reason = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
