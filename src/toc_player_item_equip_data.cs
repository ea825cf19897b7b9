/// <summary>The whole depot and every equipment bag.</summary>
internal class toc_player_item_equip_data : toc_base {
    public p_item[] item_bag;
    public p_bag[] equip_groups;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "item_equip_data"; } }
    public override string Name { get { return "toc_player_item_equip_data"; } }
    public override int Id { get { return 131076; } }

    /// <summary>
    /// Two counted lists come back to back: every depot item, then every equipment bag, then sid.
    /// The bag list cannot be reached without fully reading the items first.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        int __item_bag1_cnt = br.ReadUInt16();
        p_item[] __item_bag1 = new p_item[__item_bag1_cnt];
        for (int __i1 = 0; __i1 < __item_bag1_cnt; ++__i1) {
            // Each item holds uid, item_id and item_cnt, two unsigned 32-bit times, an accessory
            // list, durability, then a one-byte is_arsenal flag.
            p_item __data2 = new p_item();
            __data2.uid = br.ReadInt32();
            __data2.item_id = br.ReadInt32();
            __data2.item_cnt = br.ReadInt32();
            // create_time and time_limit are read unsigned, so values above 2147483647 stay
            // positive.
            __data2.create_time = br.ReadUInt32();
            __data2.time_limit = br.ReadUInt32();
            // Accessory values have their own 16-bit count inside each item. An item with 2 values
            // takes 5×4 + (2 + 8) + 4 + 1 = 35 bytes.
            int __accessory_values3_cnt = br.ReadUInt16();
            int[] __accessory_values3 = new int[__accessory_values3_cnt];
            for (int __i3 = 0; __i3 < __accessory_values3_cnt; ++__i3) {
                __accessory_values3[__i3] = br.ReadInt32();
            }
            __data2.accessory_values = __accessory_values3;
            __data2.durability = br.ReadInt32();
            __data2.is_arsenal = br.ReadBoolean();
            __item_bag1[__i1] = __data2;
        }
        item_bag = __item_bag1;
        int __equip_groups4_cnt = br.ReadUInt16();
        p_bag[] __equip_groups4 = new p_bag[__equip_groups4_cnt];
        for (int __i4 = 0; __i4 < __equip_groups4_cnt; ++__i4) {
            // Each bag uses the same layout as a single bag message: group_id, eight slot
            // integers, then counted part/decoration pairs.
            p_bag __data5 = new p_bag();
            __data5.group_id = br.ReadInt32();
            p_group_equip_list __data6 = new p_group_equip_list();
            __data6.WEAPON1 = br.ReadInt32();
            __data6.WEAPON2 = br.ReadInt32();
            __data6.HELMET = br.ReadInt32();
            __data6.ARMOR = br.ReadInt32();
            __data6.BOOTS = br.ReadInt32();
            __data6.DAGGER = br.ReadInt32();
            __data6.GRENADE = br.ReadInt32();
            __data6.FLASHBOMB = br.ReadInt32();
            __data5.equip_list = __data6;
            int __decorations7_cnt = br.ReadUInt16();
            p_group_decoration[] __decorations7 = new p_group_decoration[__decorations7_cnt];
            for (int __i7 = 0; __i7 < __decorations7_cnt; ++__i7) {
                p_group_decoration __data8 = new p_group_decoration();
                __data8.part = br.ReadInt32();
                __data8.decoration = br.ReadInt32();
                __decorations7[__i7] = __data8;
            }
            __data5.decorations = __decorations7;
            __equip_groups4[__i4] = __data5;
        }
        equip_groups = __equip_groups4;
        sid = br.ReadUInt32();
    }
}
