/// <summary>Accessories obtained from the tested materials, in material order.</summary>
internal class toc_player_test_accessory_meterial : toc_base {
    public int[] meterial_list;
    public p_item[] accessory_list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "test_accessory_meterial"; } }
    public override string Name { get { return "toc_player_test_accessory_meterial"; } }
    public override int Id { get { return 131124; } }

    /// <summary>
    /// Reads two independently counted lists, material ids and then accessory items, followed by
    /// sid. Their counts are separate UInt16 values, and the code never checks that they match.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        int __meterial_list1_cnt = br.ReadUInt16();
        int[] __meterial_list1 = new int[__meterial_list1_cnt];
        for (int __i1 = 0; __i1 < __meterial_list1_cnt; ++__i1) {
            __meterial_list1[__i1] = br.ReadInt32();
        }
        meterial_list = __meterial_list1;
        // The accessory count starts right after the last material id, so a material count of 3
        // puts it 2 + 12 = 14 bytes into the payload.
        int __accessory_list2_cnt = br.ReadUInt16();
        p_item[] __accessory_list2 = new p_item[__accessory_list2_cnt];
        for (int __i2 = 0; __i2 < __accessory_list2_cnt; ++__i2) {
            p_item __data3 = new p_item();
            __data3.uid = br.ReadInt32();
            __data3.item_id = br.ReadInt32();
            __data3.item_cnt = br.ReadInt32();
            // create_time and time_limit are read as unsigned 32-bit values, unlike the signed
            // fields around them.
            __data3.create_time = br.ReadUInt32();
            __data3.time_limit = br.ReadUInt32();
            // Each item carries its own UInt16-counted accessory_values list between time_limit
            // and durability, so an item's size varies with that count.
            int __accessory_values4_cnt = br.ReadUInt16();
            int[] __accessory_values4 = new int[__accessory_values4_cnt];
            for (int __i4 = 0; __i4 < __accessory_values4_cnt; ++__i4) {
                __accessory_values4[__i4] = br.ReadInt32();
            }
            __data3.accessory_values = __accessory_values4;
            __data3.durability = br.ReadInt32();
            // is_arsenal is a single byte from ReadBoolean and is the last field of each item.
            __data3.is_arsenal = br.ReadBoolean();
            __accessory_list2[__i2] = __data3;
        }
        accessory_list = __accessory_list2;
        sid = br.ReadUInt32();
    }
}
