/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_fans_data_by_page
	file base:	toc_player_fans_data_by_page
	purpose:	
*********************************************************************/

using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 返回粉丝
/// </summary>
internal class toc_player_fans_data_by_page : toc_base
{
    /// <summary>
    /// 页数,从1开始
    /// </summary>
    public int page;
    /// <summary>
    /// 下正式的数据
    /// 起始下标(从1开始)
    /// </summary>
    public int start;
    /// <summary>
    /// 本次下发数据条数
    /// </summary>
    public int count;
    /// <summary>
    /// 下发的列表
    /// </summary>
    public p_friend_data[] list;

    public override string Typ
    {
        get
        {
            return "player";
        }
    }

    public override string Key
    {
        get
        {
            return "fans_data_by_page";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_fans_data_by_page";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id and Key as tos_player_fans_data_by_page, whose request carries only page and
            // sid.
            return 131254;
        }

    }

    /// <summary>
    /// The header ints page, start and count are read first, then the records. The array length
    /// comes from the UInt16 prefix, not from count; the two are read separately and nothing here
    /// compares them.
    /// </summary>
    public override void Load(BinaryReader br)
    {

        this.page = br.ReadInt32();

        this.start = br.ReadInt32();

        this.count = br.ReadInt32();

        p_friend_data[] Lists;
        // Allows up to 65535 records per page; a prefix of 0 leaves list as an empty array.
        var count15 = br.ReadUInt16();
        Lists = new p_friend_data[count15];
        for (int i = 0; i < count15; ++i)
        {
            // Each record has a fixed order: Int64 id, the name string, twelve Int32 fields from
            // sex to silver_ace, a one-byte bool, Int32 logout_time, then two nested lists.
            // Leaving out name and the nested entries, that is 8 + 48 + 1 + 4 + 2 + 2 = 65 bytes.
            p_friend_data List;
            List = new p_friend_data();
            List.id = br.ReadInt64();
            List.name = toc_base.LoadString(br);
            List.sex = br.ReadInt32();
            List.icon = br.ReadInt32();
            List.honor = br.ReadInt32();
            List.vip_level = br.ReadInt32();
            List.level = br.ReadInt32();
            List.handle = br.ReadInt32();
            List.channel = br.ReadInt32();
            List.room = br.ReadInt32();
            List.team = br.ReadInt32();
            List.mvp = br.ReadInt32();
            List.gold_ace = br.ReadInt32();
            List.silver_ace = br.ReadInt32();
            List.fight = br.ReadBoolean();
            List.logout_time = br.ReadInt32();
            p_hero_card_info[] Hero_cards;
            // Each hero card is two Int32s. For example, 3 cards take 3 × 8 = 24 bytes after their
            // 2-byte prefix.
            var count16 = br.ReadUInt16();
            Hero_cards = new p_hero_card_info[count16];
            for (int j = 0; j < count16; ++j)
            {
                p_hero_card_info Hero_card;
                Hero_card = new p_hero_card_info();
                Hero_card.hero_type = br.ReadInt32();
                Hero_card.end_time = br.ReadInt32();
                Hero_cards[j] = Hero_card;
            }

            List.hero_cards = Hero_cards;
            p_title_info[] Set_titles;
            // Titles come after the hero cards. Each holds a string followed by cnt and type as
            // Int32s, so its size depends on the string.
            var count17 = br.ReadUInt16();
            Set_titles = new p_title_info[count17];
            for (int j = 0; j < count17; ++j)
            {
                p_title_info Set_title;
                Set_title = new p_title_info();
                Set_title.title = toc_base.LoadString(br);
                Set_title.cnt = br.ReadInt32();
                Set_title.type = br.ReadInt32();
                Set_titles[j] = Set_title;
            }

            List.set_titles = Set_titles;
            Lists[i] = List;
        }

        this.list = Lists;

        // sid comes after the last record, so a misread field in any record also shifts where sid
        // is read from.
        this.sid = br.ReadUInt32();

    }
}
