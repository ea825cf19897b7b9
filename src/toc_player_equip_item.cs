/// <summary>The bag after an item was equipped.</summary>
internal class toc_player_equip_item : toc_base {
    public p_bag val;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "equip_item"; } }
    public override string Name { get { return "toc_player_equip_item"; } }
    public override int Id { get { return 131078; } }

    /// <summary>
    /// This is the same p_bag layout as the equip_bag message, stored in val instead of data. Both
    /// parsers read the bag, so a change to its layout affects both.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        p_bag __data1 = new p_bag();
        __data1.group_id = br.ReadInt32();
        // The eight slot integers have no length prefix, so there are 36 bytes from group_id
        // through FLASHBOMB before the decoration count.
        p_group_equip_list __data2 = new p_group_equip_list();
        __data2.WEAPON1 = br.ReadInt32();
        __data2.WEAPON2 = br.ReadInt32();
        __data2.HELMET = br.ReadInt32();
        __data2.ARMOR = br.ReadInt32();
        __data2.BOOTS = br.ReadInt32();
        __data2.DAGGER = br.ReadInt32();
        __data2.GRENADE = br.ReadInt32();
        __data2.FLASHBOMB = br.ReadInt32();
        __data1.equip_list = __data2;
        // Zero decorations still yields an empty array, not null. Each pair is read part first,
        // then decoration.
        int __decorations3_cnt = br.ReadUInt16();
        p_group_decoration[] __decorations3 = new p_group_decoration[__decorations3_cnt];
        for (int __i3 = 0; __i3 < __decorations3_cnt; ++__i3) {
            p_group_decoration __data4 = new p_group_decoration();
            __data4.part = br.ReadInt32();
            __data4.decoration = br.ReadInt32();
            __decorations3[__i3] = __data4;
        }
        __data1.decorations = __decorations3;
        val = __data1;
        sid = br.ReadUInt32();
    }
}
