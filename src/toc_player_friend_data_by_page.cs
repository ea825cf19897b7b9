/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_friend_data_by_page
	file base:	toc_player_friend_data_by_page
	purpose:	
*********************************************************************/

using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 返回好友
/// </summary>
internal class toc_player_friend_data_by_page : toc_base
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
            return "friend_data_by_page";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_friend_data_by_page";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id and Key as tos_player_friend_data_by_page. The body matches
            // fans_data_by_page byte for byte; only the identifiers differ.
            return 131253;
        }

    }

    /// <summary>
    /// Reads page, start and count as three Int32s, then a UInt16-prefixed list of records. The
    /// list length is taken from that prefix, so count and the real number of entries are kept
    /// separately.
    /// </summary>
    public override void Load(BinaryReader br)
    {

        this.page = br.ReadInt32();

        this.start = br.ReadInt32();

        this.count = br.ReadInt32();

        p_friend_data[] Lists;
        var count12 = br.ReadUInt16();
        Lists = new p_friend_data[count12];
        // Every record is read completely, including both of its nested lists, before the next
        // record starts. A wrong field width anywhere corrupts every later record.
        for (int i = 0; i < count12; ++i)
        {
            p_friend_data List;
            List = new p_friend_data();
            // The fixed part is the Int64 id, the name, twelve Int32s, the one-byte fight flag and
            // Int32 logout_time. Without name that comes to 8 + 48 + 1 + 4 = 61 bytes.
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
            // Each hero card entry is 8 bytes, hero_type then end_time. For example, a prefix of 2
            // means 2 + 16 = 18 bytes for this list.
            var count13 = br.ReadUInt16();
            Hero_cards = new p_hero_card_info[count13];
            for (int j = 0; j < count13; ++j)
            {
                p_hero_card_info Hero_card;
                Hero_card = new p_hero_card_info();
                Hero_card.hero_type = br.ReadInt32();
                Hero_card.end_time = br.ReadInt32();
                Hero_cards[j] = Hero_card;
            }

            List.hero_cards = Hero_cards;
            p_title_info[] Set_titles;
            // Each title is a string plus two Int32s, cnt then type.
            var count14 = br.ReadUInt16();
            Set_titles = new p_title_info[count14];
            for (int j = 0; j < count14; ++j)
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

        // sid is always the final field, after the last record.
        this.sid = br.ReadUInt32();

    }
}
