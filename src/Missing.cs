/// <summary>
/// Decodes binary game-protocol messages into plain field objects, encodes one login request, and
/// declares data classes those messages and other code fill. Each toc_ class overrides Load to read
/// its fields in one fixed order from a BinaryReader: fixed-width little-endian numbers, strings
/// prefixed by a two-byte unsigned byte length, and lists prefixed by a two-byte unsigned element
/// count. Every Load here ends by reading the four-byte sid, and tos_login_verify.Save likewise
/// writes sid last. Nothing in the stream marks field boundaries, so changing the order or width of
/// any field shifts every later read and must be matched on the other end.
/// </summary>
internal abstract class toc_base {
    /// <summary>
    /// Set by each subclass's Load from the last four bytes it reads, after all message fields.
    /// </summary>
    public uint sid;
    /// <summary>
    /// Overriding classes supply the real decoder; a type that does not override Load cannot be
    /// decoded and throws instead of leaving fields unset.
    /// </summary>
    public virtual void Load(System.IO.BinaryReader br) { throw new System.NotSupportedException(); }
    /// <summary>
    /// Reads a two-byte unsigned length and then that many bytes as UTF-8. The length counts bytes,
    /// not characters: "é" needs 2 bytes, so strings are limited to 65535 bytes. A length of zero
    /// yields an empty string rather than null.
    /// </summary>
    protected static string LoadString(System.IO.BinaryReader br) {
        // ReadUInt16 widened to int gives 0..65535, so the array size is never negative.
        int sl = br.ReadUInt16();
        byte[] bs = new byte[sl];
        br.Read(bs, 0, sl);
        return System.Text.Encoding.UTF8.GetString(bs);
    }
    /// <summary>
    /// Each message class overrides these four with constants. The base values of null and 0
    /// identify no message.
    /// </summary>
    public virtual string Typ { get { return null; } }
    public virtual string Key { get { return null; } }
    public virtual string Name { get { return null; } }
    public virtual int Id { get { return 0; } }
}

/// <summary>
/// Plain public data holder with two int fields and no decoding logic of its own.
/// </summary>
public class p_recharge_associator_info {
    public int associator_type;    // int/业务
    public int associator_guarantee;    // int/业务
}

/// <summary>
/// Decodes message Id 65539: an int64 id, a flat RoleData block, two ints, then sid. The layout is
/// 130 bytes plus the UTF-8 bytes of the role name, so a name of "Ann" gives 133 bytes.
/// </summary>
internal class toc_login_select : toc_base { //rc_proto 65539
    public long id; // int64/id
    public RoleData data; // RoleData/数据

    /// <summary>
    /// Read directly after the RoleData block and before sid.
    /// </summary>
    public int times; // int/业务
    public int reserve; // int/业务


    public override string Typ { get { return "login"; } }
    public override string Key { get { return "select"; } }
    public override string Name { get { return "toc_login_select"; } }
    public override int Id { get { return 65539; } }

    /// <summary>
    /// Reads strictly in wire order; only the name string has variable length, so every later
    /// offset depends on its length prefix.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt64();

        // RoleData is built in a local and assigned to data only after all its fields are read. If
        // the stream ends early, the reader throws and data keeps its previous value, although id
        // has already been overwritten.
        RoleData __data2 = new RoleData();
        // The name comes first in the block, so its length prefix decides where level starts.
        __data2.name = toc_base.LoadString(br);
        // Twenty-six consecutive four-byte signed ints follow, from level through treasure, in
        // exactly this order.
        __data2.level = br.ReadInt32();
        __data2.icon = br.ReadInt32();
        __data2.exp = br.ReadInt32();
        __data2.honor = br.ReadInt32();
        __data2.vip_level = br.ReadInt32();
        __data2.sex = br.ReadInt32();
        __data2.diamond = br.ReadInt32();
        __data2.coin = br.ReadInt32();
        __data2.medal = br.ReadInt32();
        __data2.cash = br.ReadInt32();
        __data2.power = br.ReadInt32();
        __data2.stage = br.ReadInt32();
        __data2.double_reward_times = br.ReadInt32();
        __data2.first_pay_time = br.ReadInt32();
        __data2.corps_coin = br.ReadInt32();
        __data2.chenghao = br.ReadInt32();
        __data2.blue_stone = br.ReadInt32();
        __data2.purple_stone = br.ReadInt32();
        __data2.white_stone = br.ReadInt32();
        __data2.eventcoin_002 = br.ReadInt32();
        __data2.active_coin = br.ReadInt32();
        __data2.last_logout_time = br.ReadInt32();
        __data2.honor_joke = br.ReadInt32();
        __data2.create_time = br.ReadInt32();
        __data2.talent = br.ReadInt32();
        __data2.treasure = br.ReadInt32();
        // Same four-byte width as the others but unsigned: bytes FF FF FF FF give 4294967295
        // rather than -1.
        __data2.vip_acc_diamonds = br.ReadUInt32();
        data = __data2;
        times = br.ReadInt32();
        reserve = br.ReadInt32();

        // sid follows reserve as the last four bytes of the message.
        sid = br.ReadUInt32();
    }
}
/// <summary>
/// Encodes the verify message. It shares Id 65541, Typ and Key with toc_login_verify but uses a
/// different field layout; only Name and the class differ.
/// </summary>
internal class tos_login_verify : tos_base { //rc_proto 65541
    public string sdkplat; // string/接入sdk标识
    public int platform; // int/平台标识
    public string ext_info; // string/额外信息
    public string plat_uid; // string/平台uid
    public string account; // string/账户
    /// <summary>
    /// Not written as a map; Save turns it into one string field on the wire.
    /// </summary>
    public CDict other_info; // map/其他信息



    public override string Typ { get { return "login"; } }
    public override string Key { get { return "verify"; } }
    public override string Name { get { return "tos_login_verify"; } }
    public override int Id { get { return 65541; } }

    /// <summary>
    /// Writes fields in declaration order. platform is the only non-string field and takes four
    /// bytes; the receiver must read in the same order.
    /// </summary>
    public override void Save(System.IO.BinaryWriter bw) {
        tos_base.SaveString(bw, sdkplat);
        bw.Write(platform);
        tos_base.SaveString(bw, ext_info);
        tos_base.SaveString(bw, plat_uid);
        tos_base.SaveString(bw, account);
        // other_info is first converted to text by CJsonHelper.Save and then written with
        // SaveString like the other strings.
        tos_base.SaveString(bw, CJsonHelper.Save(other_info));

        // sid goes last, the same position at which each Load in this file reads it.
        bw.Write(sid);
    }
}
/// <summary>
/// Decodes the verify reply: uid, a counted list of roles, oauth_info, then sid. For example, uid
/// "u1", one role named "Bo" and an empty oauth_info take 4+2+16+2+4 = 28 bytes.
/// </summary>
internal class toc_login_verify : toc_base { //rc_proto 65541
    public string uid; // string/uid
    public toc_login_verify.RoleInfo[] list; // list/角色列表
    /// <summary>
    /// Load does not consult this attribute. The string is always read from the stream, and a
    /// zero-length value gives "".
    /// </summary>
    [DefaultValue("", false)]
    public string oauth_info; // string/授权信息


    public override string Typ { get { return "login"; } }
    public override string Key { get { return "verify"; } }
    public override string Name { get { return "toc_login_verify"; } }
    public override int Id { get { return 65541; } }

    public override void Load(System.IO.BinaryReader br) {
        uid = toc_base.LoadString(br);
        // The role count ranges from 0 to 65535. A count of zero yields an empty array, not null.
        int __list1_cnt = br.ReadUInt16();
        toc_login_verify.RoleInfo[] __list1 = new toc_login_verify.RoleInfo[__list1_cnt];
        for (int __i1 = 0; __i1 < __list1_cnt; ++__i1) {
            // Each role is an int64 id, a length-prefixed name and an int32 level, which is 14
            // bytes plus the name bytes.
            toc_login_verify.RoleInfo __data2 = new toc_login_verify.RoleInfo();
            __data2.id = br.ReadInt64();
            __data2.name = toc_base.LoadString(br);
            __data2.level = br.ReadInt32();
            __list1[__i1] = __data2;
        }
        list = __list1;
        // Read only after every role, so a wrong count or role layout corrupts oauth_info and sid.
        oauth_info = toc_base.LoadString(br);

        sid = br.ReadUInt32();
    }
    /// <summary>
    /// A separate type from toc_player_view_player.RoleInfo, which holds camp and item_id instead.
    /// </summary>
    public class RoleInfo {
        public long id;    // int64/角色唯一id
        public string name;    // string/名称
        public int level;    // int/等级
    }
}


/// <summary>
/// Plain data holder for two ints and no decoding logic.
/// </summary>
public class p_hero_card_info {
    public int hero_type;    // int/id
    public int end_time;    // int/结束时间
}

/// <summary>
/// Entry type for the three title lists in toc_player_view_player. Each entry is read as title,
/// then cnt, then type, which is 10 bytes plus the title's UTF-8 bytes.
/// </summary>
public class p_title_info {
    public string title;    // string/称号
    public int cnt;    // int/称号数量
    public int type;    // int/称号类型
}
/// <summary>
/// Decodes message Id 131074. The payload has a scalar header and then nested counted lists:
/// equipment groups, each holding eight slot blocks with their accessories and decorations; one
/// overall stats block with per-game-type rows; further stats blocks; badges; three title lists;
/// hero_type; roles; exp; and finally sid. Every list level carries its own two-byte count, so an
/// error at any depth misplaces all later fields.
/// </summary>
internal class toc_player_view_player : toc_base { //rc_proto 131074
    public long id; // int64/角色id
    /// <summary>
    /// Read right after id and before icon_url.
    /// </summary>
    public int icon;
    [DefaultValue("", false)]
    public string icon_url; // default:""
    public int level; // int/角色等级
    public int rank_val; // int/军衔
    public string corps_name; // string/战队名称
    public int vip_level; // int/VIP等级
    public int sex; // int/性别
    public string name; // string/角色名称
    public toc_player_view_player.EquipGroup[] equip_groups; // list/装备列表
    public toc_player_view_player.FightStatdata fight_stat; // FightStatdata/战斗数据
    /// <summary>
    /// These attributes do not affect Load. Every array below is always read from the stream, and a
    /// count of zero gives an empty array.
    /// </summary>
    [DefaultValue("{}", true)]
    public toc_player_view_player.FightStatdata[] mode_stats; // default:"{}", ignore_empty:1
    [DefaultValue("{}", true)]
    public int[] badge_list; // default:"{}", ignore_empty:1
    [DefaultValue("{}", true)]
    public p_title_info[] general_titles; // default:"{}", ignore_empty:1
    [DefaultValue("{}", true)]
    public p_title_info[] qualifying_titles; // default:"{}", ignore_empty:1
    [DefaultValue("{}", true)]
    public p_title_info[] set_titles; // default:"{}", ignore_empty:1
    /// <summary>
    /// Read between set_titles and roles, not next to the other scalars.
    /// </summary>
    [DefaultValue(0, false)]
    public int hero_type;    // default:0, ignore_empty:0
    [DefaultValue("{}", true)]
    public toc_player_view_player.RoleInfo[] roles; // default:"{}", ignore_empty:1
    /// <summary>
    /// The last field before sid on the wire.
    /// </summary>
    public int exp;    // int/经验



    public override string Typ { get { return "player"; } }
    public override string Key { get { return "view_player"; } }
    public override string Name { get { return "toc_player_view_player"; } }
    public override int Id { get { return 131074; } }

    /// <summary>
    /// The header is read in the order id, icon, icon_url, level, rank_val, corps_name, vip_level,
    /// sex, name; the three strings make its length variable.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt64();
        icon = br.ReadInt32();
        icon_url = toc_base.LoadString(br);
        level = br.ReadInt32();
        rank_val = br.ReadInt32();
        corps_name = toc_base.LoadString(br);
        vip_level = br.ReadInt32();
        sex = br.ReadInt32();
        name = toc_base.LoadString(br);
        // Each group is group_id, eight slot blocks, then a decoration list. With no accessories
        // or decorations, a group is 4 + 8×14 + 2 = 118 bytes.
        int __equip_groups1_cnt = br.ReadUInt16();
        toc_player_view_player.EquipGroup[] __equip_groups1 = new toc_player_view_player.EquipGroup[__equip_groups1_cnt];
        for (int __i1 = 0; __i1 < __equip_groups1_cnt; ++__i1) {
            toc_player_view_player.EquipGroup __data2 = new toc_player_view_player.EquipGroup();
            __data2.group_id = br.ReadInt32();

            // A slot block is item_id, stage and time_limit followed by an accessory list. An
            // empty block is 14 bytes; one accessory with two values makes it 14 + 18 = 32.
            toc_player_view_player.EquipInfo __data3 = new toc_player_view_player.EquipInfo();
            __data3.item_id = br.ReadInt32();
            __data3.stage = br.ReadInt32();
            __data3.time_limit = br.ReadInt32();
            int __accessory_list4_cnt = br.ReadUInt16();
            accessory[] __accessory_list4 = new accessory[__accessory_list4_cnt];
            for (int __i4 = 0; __i4 < __accessory_list4_cnt; ++__i4) {
                accessory __data5 = new accessory();
                // Each accessory is pos and item_id, then a counted int list: 10 bytes plus 4 per
                // value.
                __data5.pos = br.ReadInt32();
                __data5.item_id = br.ReadInt32();
                int __accessory_values6_cnt = br.ReadUInt16();
                int[] __accessory_values6 = new int[__accessory_values6_cnt];
                for (int __i6 = 0; __i6 < __accessory_values6_cnt; ++__i6) {
                    __accessory_values6[__i6] = br.ReadInt32();
                }
                __data5.accessory_values = __accessory_values6;
                __accessory_list4[__i4] = __data5;
            }
            __data3.accessory_list = __accessory_list4;
            // Which slot a block fills is decided only by its position. The next seven blocks
            // repeat this layout for WEAPON2, HELMET, ARMOR, BOOTS, DAGGER, GRENADE and FLASHBOMB
            // in that order.
            __data2.WEAPON1 = __data3;

            toc_player_view_player.EquipInfo __data7 = new toc_player_view_player.EquipInfo();
            __data7.item_id = br.ReadInt32();
            __data7.stage = br.ReadInt32();
            __data7.time_limit = br.ReadInt32();
            int __accessory_list8_cnt = br.ReadUInt16();
            accessory[] __accessory_list8 = new accessory[__accessory_list8_cnt];
            for (int __i8 = 0; __i8 < __accessory_list8_cnt; ++__i8) {
                accessory __data9 = new accessory();
                __data9.pos = br.ReadInt32();
                __data9.item_id = br.ReadInt32();
                int __accessory_values10_cnt = br.ReadUInt16();
                int[] __accessory_values10 = new int[__accessory_values10_cnt];
                for (int __i10 = 0; __i10 < __accessory_values10_cnt; ++__i10) {
                    __accessory_values10[__i10] = br.ReadInt32();
                }
                __data9.accessory_values = __accessory_values10;
                __accessory_list8[__i8] = __data9;
            }
            __data7.accessory_list = __accessory_list8;
            __data2.WEAPON2 = __data7;

            // The third block always becomes HELMET.
            toc_player_view_player.EquipInfo __data11 = new toc_player_view_player.EquipInfo();
            __data11.item_id = br.ReadInt32();
            __data11.stage = br.ReadInt32();
            __data11.time_limit = br.ReadInt32();
            int __accessory_list12_cnt = br.ReadUInt16();
            accessory[] __accessory_list12 = new accessory[__accessory_list12_cnt];
            for (int __i12 = 0; __i12 < __accessory_list12_cnt; ++__i12) {
                accessory __data13 = new accessory();
                __data13.pos = br.ReadInt32();
                __data13.item_id = br.ReadInt32();
                int __accessory_values14_cnt = br.ReadUInt16();
                int[] __accessory_values14 = new int[__accessory_values14_cnt];
                for (int __i14 = 0; __i14 < __accessory_values14_cnt; ++__i14) {
                    __accessory_values14[__i14] = br.ReadInt32();
                }
                __data13.accessory_values = __accessory_values14;
                __accessory_list12[__i12] = __data13;
            }
            __data11.accessory_list = __accessory_list12;
            __data2.HELMET = __data11;

            toc_player_view_player.EquipInfo __data15 = new toc_player_view_player.EquipInfo();
            __data15.item_id = br.ReadInt32();
            __data15.stage = br.ReadInt32();
            __data15.time_limit = br.ReadInt32();
            int __accessory_list16_cnt = br.ReadUInt16();
            accessory[] __accessory_list16 = new accessory[__accessory_list16_cnt];
            for (int __i16 = 0; __i16 < __accessory_list16_cnt; ++__i16) {
                accessory __data17 = new accessory();
                __data17.pos = br.ReadInt32();
                __data17.item_id = br.ReadInt32();
                int __accessory_values18_cnt = br.ReadUInt16();
                int[] __accessory_values18 = new int[__accessory_values18_cnt];
                for (int __i18 = 0; __i18 < __accessory_values18_cnt; ++__i18) {
                    __accessory_values18[__i18] = br.ReadInt32();
                }
                __data17.accessory_values = __accessory_values18;
                __accessory_list16[__i16] = __data17;
            }
            __data15.accessory_list = __accessory_list16;
            __data2.ARMOR = __data15;

            // The fifth block always becomes BOOTS.
            toc_player_view_player.EquipInfo __data19 = new toc_player_view_player.EquipInfo();
            __data19.item_id = br.ReadInt32();
            __data19.stage = br.ReadInt32();
            __data19.time_limit = br.ReadInt32();
            int __accessory_list20_cnt = br.ReadUInt16();
            accessory[] __accessory_list20 = new accessory[__accessory_list20_cnt];
            for (int __i20 = 0; __i20 < __accessory_list20_cnt; ++__i20) {
                accessory __data21 = new accessory();
                __data21.pos = br.ReadInt32();
                __data21.item_id = br.ReadInt32();
                int __accessory_values22_cnt = br.ReadUInt16();
                int[] __accessory_values22 = new int[__accessory_values22_cnt];
                for (int __i22 = 0; __i22 < __accessory_values22_cnt; ++__i22) {
                    __accessory_values22[__i22] = br.ReadInt32();
                }
                __data21.accessory_values = __accessory_values22;
                __accessory_list20[__i20] = __data21;
            }
            __data19.accessory_list = __accessory_list20;
            __data2.BOOTS = __data19;

            toc_player_view_player.EquipInfo __data23 = new toc_player_view_player.EquipInfo();
            __data23.item_id = br.ReadInt32();
            __data23.stage = br.ReadInt32();
            __data23.time_limit = br.ReadInt32();
            int __accessory_list24_cnt = br.ReadUInt16();
            accessory[] __accessory_list24 = new accessory[__accessory_list24_cnt];
            for (int __i24 = 0; __i24 < __accessory_list24_cnt; ++__i24) {
                accessory __data25 = new accessory();
                __data25.pos = br.ReadInt32();
                __data25.item_id = br.ReadInt32();
                int __accessory_values26_cnt = br.ReadUInt16();
                int[] __accessory_values26 = new int[__accessory_values26_cnt];
                for (int __i26 = 0; __i26 < __accessory_values26_cnt; ++__i26) {
                    __accessory_values26[__i26] = br.ReadInt32();
                }
                __data25.accessory_values = __accessory_values26;
                __accessory_list24[__i24] = __data25;
            }
            __data23.accessory_list = __accessory_list24;
            __data2.DAGGER = __data23;

            toc_player_view_player.EquipInfo __data27 = new toc_player_view_player.EquipInfo();
            __data27.item_id = br.ReadInt32();
            __data27.stage = br.ReadInt32();
            __data27.time_limit = br.ReadInt32();
            int __accessory_list28_cnt = br.ReadUInt16();
            accessory[] __accessory_list28 = new accessory[__accessory_list28_cnt];
            for (int __i28 = 0; __i28 < __accessory_list28_cnt; ++__i28) {
                accessory __data29 = new accessory();
                __data29.pos = br.ReadInt32();
                __data29.item_id = br.ReadInt32();
                int __accessory_values30_cnt = br.ReadUInt16();
                int[] __accessory_values30 = new int[__accessory_values30_cnt];
                for (int __i30 = 0; __i30 < __accessory_values30_cnt; ++__i30) {
                    __accessory_values30[__i30] = br.ReadInt32();
                }
                __data29.accessory_values = __accessory_values30;
                __accessory_list28[__i28] = __data29;
            }
            __data27.accessory_list = __accessory_list28;
            __data2.GRENADE = __data27;

            // The eighth and last slot block, followed directly by the decoration count.
            toc_player_view_player.EquipInfo __data31 = new toc_player_view_player.EquipInfo();
            __data31.item_id = br.ReadInt32();
            __data31.stage = br.ReadInt32();
            __data31.time_limit = br.ReadInt32();
            int __accessory_list32_cnt = br.ReadUInt16();
            accessory[] __accessory_list32 = new accessory[__accessory_list32_cnt];
            for (int __i32 = 0; __i32 < __accessory_list32_cnt; ++__i32) {
                accessory __data33 = new accessory();
                __data33.pos = br.ReadInt32();
                __data33.item_id = br.ReadInt32();
                int __accessory_values34_cnt = br.ReadUInt16();
                int[] __accessory_values34 = new int[__accessory_values34_cnt];
                for (int __i34 = 0; __i34 < __accessory_values34_cnt; ++__i34) {
                    __accessory_values34[__i34] = br.ReadInt32();
                }
                __data33.accessory_values = __accessory_values34;
                __accessory_list32[__i32] = __data33;
            }
            __data31.accessory_list = __accessory_list32;
            __data2.FLASHBOMB = __data31;
            // Decorations follow the eighth slot. Each is part and item_id, 8 bytes.
            int __decorations35_cnt = br.ReadUInt16();
            toc_player_view_player.Decoration[] __decorations35 = new toc_player_view_player.Decoration[__decorations35_cnt];
            for (int __i35 = 0; __i35 < __decorations35_cnt; ++__i35) {
                toc_player_view_player.Decoration __data36 = new toc_player_view_player.Decoration();
                __data36.part = br.ReadInt32();
                __data36.item_id = br.ReadInt32();
                __decorations35[__i35] = __data36;
            }
            __data2.decorations = __decorations35;
            __equip_groups1[__i1] = __data2;
        }
        equip_groups = __equip_groups1;
        // The overall stats are fourteen ints (56 bytes) in FightStatdata declaration order, then
        // a counted list of per-game-type rows.
        toc_player_view_player.FightStatdata __fight_stat37 = new toc_player_view_player.FightStatdata();
        __fight_stat37.kill_cnt = br.ReadInt32();
        __fight_stat37.knife_kill = br.ReadInt32();
        __fight_stat37.death_cnt = br.ReadInt32();
        __fight_stat37.headshoot = br.ReadInt32();
        __fight_stat37.fight_cnt = br.ReadInt32();
        __fight_stat37.win_cnt = br.ReadInt32();
        __fight_stat37.grenade_kill = br.ReadInt32();
        __fight_stat37.mvp_cnt = br.ReadInt32();
        __fight_stat37.gold_ace = br.ReadInt32();
        __fight_stat37.silver_ace = br.ReadInt32();
        __fight_stat37.qualifying_win = br.ReadInt32();
        __fight_stat37.qualifying_kill = br.ReadInt32();
        __fight_stat37.max_multi_kill = br.ReadInt32();
        __fight_stat37.assist_cnt = br.ReadInt32();
        // Each row is a length-prefixed game_type and five ints, which is 22 bytes plus the string
        // bytes.
        int __game_stats38_cnt = br.ReadUInt16();
        toc_player_view_player.GameStatdata[] __game_stats38 = new toc_player_view_player.GameStatdata[__game_stats38_cnt];
        for (int __i38 = 0; __i38 < __game_stats38_cnt; ++__i38) {
            toc_player_view_player.GameStatdata __data39 = new toc_player_view_player.GameStatdata();
            __data39.game_type = toc_base.LoadString(br);
            __data39.kill_cnt = br.ReadInt32();
            __data39.death_cnt = br.ReadInt32();
            __data39.assist_cnt = br.ReadInt32();
            __data39.win_cnt = br.ReadInt32();
            __data39.fight_cnt = br.ReadInt32();
            __game_stats38[__i38] = __data39;
        }
        __fight_stat37.game_stats = __game_stats38;
        fight_stat = __fight_stat37;
        // Each entry repeats the fight_stat layout, including its own nested game_stats list.
        // Entries carry no key of their own and are told apart only by position.
        int __mode_stats41_cnt = br.ReadUInt16();
        toc_player_view_player.FightStatdata[] __mode_stats41 = new toc_player_view_player.FightStatdata[__mode_stats41_cnt];
        for (int __i41 = 0; __i41 < __mode_stats41_cnt; ++__i41) {
            toc_player_view_player.FightStatdata __data42 = new toc_player_view_player.FightStatdata();
            __data42.kill_cnt = br.ReadInt32();
            __data42.knife_kill = br.ReadInt32();
            __data42.death_cnt = br.ReadInt32();
            __data42.headshoot = br.ReadInt32();
            __data42.fight_cnt = br.ReadInt32();
            __data42.win_cnt = br.ReadInt32();
            __data42.grenade_kill = br.ReadInt32();
            __data42.mvp_cnt = br.ReadInt32();
            __data42.gold_ace = br.ReadInt32();
            __data42.silver_ace = br.ReadInt32();
            __data42.qualifying_win = br.ReadInt32();
            __data42.qualifying_kill = br.ReadInt32();
            __data42.max_multi_kill = br.ReadInt32();
            __data42.assist_cnt = br.ReadInt32();
            int __game_stats43_cnt = br.ReadUInt16();
            toc_player_view_player.GameStatdata[] __game_stats43 = new toc_player_view_player.GameStatdata[__game_stats43_cnt];
            for (int __i43 = 0; __i43 < __game_stats43_cnt; ++__i43) {
                toc_player_view_player.GameStatdata __data44 = new toc_player_view_player.GameStatdata();
                __data44.game_type = toc_base.LoadString(br);
                __data44.kill_cnt = br.ReadInt32();
                __data44.death_cnt = br.ReadInt32();
                __data44.assist_cnt = br.ReadInt32();
                __data44.win_cnt = br.ReadInt32();
                __data44.fight_cnt = br.ReadInt32();
                __game_stats43[__i43] = __data44;
            }
            __data42.game_stats = __game_stats43;
            __mode_stats41[__i41] = __data42;
        }
        mode_stats = __mode_stats41;
        // Badges are a count followed by that many ints, so three badges take 2 + 12 = 14 bytes.
        int __badge_list45_cnt = br.ReadUInt16();
        int[] __badge_list45 = new int[__badge_list45_cnt];
        for (int __i45 = 0; __i45 < __badge_list45_cnt; ++__i45) {
            __badge_list45[__i45] = br.ReadInt32();
        }
        badge_list = __badge_list45;
        // General titles, then qualifying titles, then set titles, in this fixed order and with
        // identical entry layouts. A title "A" with its two ints takes 11 bytes.
        int __general_titles46_cnt = br.ReadUInt16();
        p_title_info[] __general_titles46 = new p_title_info[__general_titles46_cnt];
        for (int __i46 = 0; __i46 < __general_titles46_cnt; ++__i46) {
            p_title_info __data47 = new p_title_info();
            __data47.title = toc_base.LoadString(br);
            __data47.cnt = br.ReadInt32();
            __data47.type = br.ReadInt32();
            __general_titles46[__i46] = __data47;
        }
        general_titles = __general_titles46;
        int __qualifying_titles48_cnt = br.ReadUInt16();
        p_title_info[] __qualifying_titles48 = new p_title_info[__qualifying_titles48_cnt];
        for (int __i48 = 0; __i48 < __qualifying_titles48_cnt; ++__i48) {
            p_title_info __data49 = new p_title_info();
            __data49.title = toc_base.LoadString(br);
            __data49.cnt = br.ReadInt32();
            __data49.type = br.ReadInt32();
            __qualifying_titles48[__i48] = __data49;
        }
        qualifying_titles = __qualifying_titles48;
        int __set_titles50_cnt = br.ReadUInt16();
        p_title_info[] __set_titles50 = new p_title_info[__set_titles50_cnt];
        for (int __i50 = 0; __i50 < __set_titles50_cnt; ++__i50) {
            p_title_info __data51 = new p_title_info();
            __data51.title = toc_base.LoadString(br);
            __data51.cnt = br.ReadInt32();
            __data51.type = br.ReadInt32();
            __set_titles50[__i50] = __data51;
        }
        set_titles = __set_titles50;
        // A single int between the title lists and roles.
        hero_type = br.ReadInt32();
        // Each role is camp then item_id, 8 bytes.
        int __roles52_cnt = br.ReadUInt16();
        toc_player_view_player.RoleInfo[] __roles52 = new toc_player_view_player.RoleInfo[__roles52_cnt];
        for (int __i52 = 0; __i52 < __roles52_cnt; ++__i52) {
            toc_player_view_player.RoleInfo __data53 = new toc_player_view_player.RoleInfo();
            __data53.camp = br.ReadInt32();
            __data53.item_id = br.ReadInt32();
            __roles52[__i52] = __data53;
        }
        roles = __roles52;
        exp = br.ReadInt32();

        // sid follows exp as the final four bytes.
        sid = br.ReadUInt32();
    }
    /// <summary>
    /// One row per game type inside a FightStatdata. Load fills the fields in declaration order
    /// after game_type.
    /// </summary>
    public class GameStatdata {
        [DefaultValue("", false)]
        public string game_type;    // default:""
        [DefaultValue(0, false)]
        public int kill_cnt;    // default:0
        [DefaultValue(0, false)]
        public int death_cnt;    // default:0
        [DefaultValue(0, false)]
        public int assist_cnt;    // default:0
        [DefaultValue(0, false)]
        public int win_cnt;    // default:0
        [DefaultValue(0, false)]
        public int fight_cnt;    // default:0
    }
    /// <summary>
    /// Used both for fight_stat and for every mode_stats entry. Its fourteen ints are read in
    /// declaration order, followed by game_stats.
    /// </summary>
    public class FightStatdata {
        [DefaultValue(0, false)]
        public int kill_cnt;    // default:0
        [DefaultValue(0, false)]
        public int knife_kill;    // default:0
        [DefaultValue(0, false)]
        public int death_cnt;    // default:0
        [DefaultValue(0, false)]
        public int headshoot;    // default:0
        [DefaultValue(0, false)]
        public int fight_cnt;    // default:0
        [DefaultValue(0, false)]
        public int win_cnt;    // default:0
        [DefaultValue(0, false)]
        public int grenade_kill;    // default:0
        [DefaultValue(0, false)]
        public int mvp_cnt;    // default:0
        [DefaultValue(0, false)]
        public int gold_ace;    // default:0
        [DefaultValue(0, false)]
        public int silver_ace;    // default:0
        [DefaultValue(0, false)]
        public int qualifying_win;    // default:0
        [DefaultValue(0, false)]
        public int qualifying_kill;    // default:0
        [DefaultValue(0, false)]
        public int max_multi_kill;    // default:0
        [DefaultValue(0, false)]
        public int assist_cnt;    // default:0
        [DefaultValue("{}", true)]
        public toc_player_view_player.GameStatdata[] game_stats;    // default:"{}"
    }
    /// <summary>
    /// One equipment slot. Load always sets accessory_list, to an empty array when the count is
    /// zero.
    /// </summary>
    public class EquipInfo {
        public int item_id;    // int/物品id
        public int stage;    // int/阶级
        public int time_limit;    // int/截止时间
        [DefaultValue("{}", true)]
        public accessory[] accessory_list;    // default:"{}"
    }
    /// <summary>
    /// One decoration entry, read as part then item_id.
    /// </summary>
    public class Decoration {
        public int part;    // int/部位
        public int item_id;    // int/物id
    }
    /// <summary>
    /// After Load every slot field is non-null, because each slot block is read and constructed
    /// whether or not the item is meaningful.
    /// </summary>
    public class EquipGroup {
        public int group_id;    // int/装备组ID
        public toc_player_view_player.EquipInfo WEAPON1;    // EquipInfo/主武器
        public toc_player_view_player.EquipInfo WEAPON2;    // EquipInfo/副武器
        public toc_player_view_player.EquipInfo HELMET;    // EquipInfo/头盔
        public toc_player_view_player.EquipInfo ARMOR;    // EquipInfo/盔甲
        public toc_player_view_player.EquipInfo BOOTS;    // EquipInfo/鞋子
        public toc_player_view_player.EquipInfo DAGGER;    // EquipInfo/匕首
        public toc_player_view_player.EquipInfo GRENADE;    // EquipInfo/手雷
        public toc_player_view_player.EquipInfo FLASHBOMB;    // EquipInfo/闪光弹
        public toc_player_view_player.Decoration[] decorations;    // list/饰品列表
    }
    /// <summary>
    /// Read as camp then item_id; not the same type as toc_login_verify.RoleInfo.
    /// </summary>
    public class RoleInfo {
        public int camp;    // int/阵营
        public int item_id;    // int/角色id
    }
}
/// <summary>
/// Decodes message Id 131075: three strings and an int, then sid. For example, "login", "verify",
/// an empty message and any code take 7 + 8 + 2 + 4 + 4 = 25 bytes.
/// </summary>
internal class toc_player_err_msg : toc_base { //rc_proto 131075
    public string proto_type; // string/协议名(大类)
    public string proto_key; // string/协议名(小类)
    public string err_msg; // string/错误信息
    public int err_code; // int/错误码



    public override string Typ { get { return "player"; } }
    public override string Key { get { return "err_msg"; } }
    public override string Name { get { return "toc_player_err_msg"; } }
    public override int Id { get { return 131075; } }

    public override void Load(System.IO.BinaryReader br) {
        proto_type = toc_base.LoadString(br);
        proto_key = toc_base.LoadString(br);
        err_msg = toc_base.LoadString(br);
        // The only fixed-width field; it comes after all three strings.
        err_code = br.ReadInt32();

        sid = br.ReadUInt32();
    }
}

/// <summary>
/// Accessory record shared by toc_player_view_player.EquipInfo. Load fills pos, item_id and the
/// counted values list in that order.
/// </summary>
public class accessory {
    public int pos;     // int/消耗位置
    public int item_id;     // int/配件物品
    /// <summary>
    /// Sized by a two-byte count when loaded, so it holds at most 65535 values and is empty rather
    /// than null for a count of zero.
    /// </summary>
    public int[] accessory_values;     // default:"{}"
}


/// <summary>
/// Plain item record with no decoding logic. create_time and time_limit are unsigned even though
/// the other ints are signed.
/// </summary>
public class p_item {
    public int uid;    // int/自增id
    public int item_id;    // int/物品id
    public int item_cnt;    // int/物品数量
    public uint create_time;    // int/创建时间
    public uint time_limit;    // int/截至时间
    /// <summary>
    /// These attributes mark the two fields listed after the plain ones; nothing in this class
    /// reads them.
    /// </summary>
    [DefaultValue("{}", true)]
    public int[] accessory_values;    // default:"{}"
    [DefaultValue(0, false)]
    public int durability;    // default:0
    public bool is_arsenal;    // int2bool
}

/// <summary>
/// Has the same eight slot names, in the same order, as toc_player_view_player.EquipGroup, but each
/// slot is a single int instead of a full slot block.
/// </summary>
public class p_group_equip_list {
    [DefaultValue(0, false)]
    public int WEAPON1;    // default:0
    [DefaultValue(0, false)]
    public int WEAPON2;    // default:0
    [DefaultValue(0, false)]
    public int HELMET;    // default:0
    [DefaultValue(0, false)]
    public int ARMOR;    // default:0
    [DefaultValue(0, false)]
    public int BOOTS;    // default:0
    [DefaultValue(0, false)]
    public int DAGGER;    // default:0
    [DefaultValue(0, false)]
    public int GRENADE;    // default:0
    [DefaultValue(0, false)]
    public int FLASHBOMB;    // default:0
}
/// <summary>
/// A pair with the same shape as toc_player_view_player.Decoration, except that the second field is
/// named decoration rather than item_id.
/// </summary>
public class p_group_decoration {
    public int part;    // int/部位
    public int decoration;    // int/物id
}
/// <summary>
/// Groups one set of slot ints and a decoration list under group_id, mirroring the shape of
/// EquipGroup without its per-slot details.
/// </summary>
public class p_bag {
    public int group_id;    // int/装备组ID
    public p_group_equip_list equip_list;    // p_group_equip_list/装备id结构
    [DefaultValue("{}", true)]
    public p_group_decoration[] decorations;    // default:"{}"
}
