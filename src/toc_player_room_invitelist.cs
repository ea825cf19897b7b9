/// <summary>
/// Whom the player can invite into his room, the reply to tos_player_room_invitelist: the online
/// friends, or the corps members when is_friend was false (p_friend_data, as the friend lists read it).
/// </summary>
internal class toc_player_room_invitelist : toc_base {
    public p_friend_data[] list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "room_invitelist"; } }
    public override string Name { get { return "toc_player_room_invitelist"; } }
    public override int Id { get { return 131104; } }

    /// <summary>
    /// Each p_friend_data is read field by field in a fixed order: id, name, twelve Int32 values,
    /// the fight Boolean, logout_time, then two counted sublists. That order must match the
    /// sender's, since nothing in the stream marks field boundaries.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        int __list1_cnt = br.ReadUInt16();
        p_friend_data[] __list1 = new p_friend_data[__list1_cnt];
        for (int __i1 = 0; __i1 < __list1_cnt; ++__i1) {
            p_friend_data __data2 = new p_friend_data();
            __data2.id = br.ReadInt64();
            __data2.name = toc_base.LoadString(br);
            __data2.sex = br.ReadInt32();
            __data2.icon = br.ReadInt32();
            __data2.honor = br.ReadInt32();
            __data2.vip_level = br.ReadInt32();
            __data2.level = br.ReadInt32();
            __data2.handle = br.ReadInt32();
            __data2.channel = br.ReadInt32();
            __data2.room = br.ReadInt32();
            __data2.team = br.ReadInt32();
            __data2.mvp = br.ReadInt32();
            __data2.gold_ace = br.ReadInt32();
            __data2.silver_ace = br.ReadInt32();
            // ReadBoolean consumes a single byte, so fight sits between 4-byte fields with no
            // padding.
            __data2.fight = br.ReadBoolean();
            __data2.logout_time = br.ReadInt32();
            // Each friend carries its own UInt16 hero card count, and a 0 gives an empty
            // hero_cards array.
            int __cards_cnt = br.ReadUInt16();
            __data2.hero_cards = new p_hero_card_info[__cards_cnt];
            for (int __i2 = 0; __i2 < __cards_cnt; ++__i2)
                __data2.hero_cards[__i2] = new p_hero_card_info { hero_type = br.ReadInt32(), end_time = br.ReadInt32() };
            int __titles_cnt = br.ReadUInt16();
            __data2.set_titles = new p_title_info[__titles_cnt];
            for (int __i2 = 0; __i2 < __titles_cnt; ++__i2)
                __data2.set_titles[__i2] = new p_title_info { title = toc_base.LoadString(br), cnt = br.ReadInt32(), type = br.ReadInt32() };
            __list1[__i1] = __data2;
        }
        // The list is assigned only after every friend, including both sublists, has been read.
        list = __list1;
        sid = br.ReadUInt32();
    }
}
