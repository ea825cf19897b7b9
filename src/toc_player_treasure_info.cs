/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_treasure_info
	file base:	toc_player_treasure_info
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Holds one treasure entry. toc_player_treasure_info.Load fills it from three Int32s in the order
/// id, my_cnt, total_cnt, 12 bytes per entry.
/// </summary>
public class p_treasure_item_info
{
    public int id;

    public int my_cnt;

    public int total_cnt;

}

/// <summary>
/// 返回奇珍异宝信息
/// </summary>
internal class toc_player_treasure_info : toc_base
{
    /// <summary>
    /// 参数列表
    /// 活动剩余结束时间
    /// </summary>
    public int end_time;

    /// <summary>
    /// 最近抽取到的记录
    /// </summary>
    public p_treasure_item_info[] treasure_info;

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
            return "treasure_info";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_treasure_info";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as tos_player_treasure_info, whose request carries only sid.
            return 131250;
        }

    }

    public override void Load(BinaryReader br)
    {

        // end_time is the first four bytes of the body, ahead of the list.
        this.end_time = br.ReadInt32();

        p_treasure_item_info[] Treasure_infos;
        // The UInt16 prefix gives the number of entries. For example, 4 entries take 2 + 4 × 12 =
        // 50 bytes, and a prefix of 0 leaves treasure_info empty rather than null.
        var count10 = br.ReadUInt16();
        Treasure_infos = new p_treasure_item_info[count10];
        for (int i = 0; i < count10; ++i)
        {
            p_treasure_item_info Treasure_info;
            Treasure_info = new p_treasure_item_info();
            // The three reads must stay in this order; because every field is an Int32, a swap
            // would not fail, it would just assign the wrong counts.
            Treasure_info.id = br.ReadInt32();
            Treasure_info.my_cnt = br.ReadInt32();
            Treasure_info.total_cnt = br.ReadInt32();
            Treasure_infos[i] = Treasure_info;
        }

        this.treasure_info = Treasure_infos;

        // sid is read after all entries, at offset 4 + 2 + 12 × n into the body.
        this.sid = br.ReadUInt32();

    }
}
