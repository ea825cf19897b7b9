/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_treasure_join_info
	file base:	toc_player_treasure_join_info
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 返回奇珍异宝参与玩家列表
/// </summary>
internal class toc_player_treasure_join_info : toc_base
{
    /// <summary>
    /// 页数
    /// </summary>
    public int page;
    /// <summary>
    /// 总参与人数
    /// </summary>
    public int total_cnt;
    /// <summary>
    /// 参与玩家
    /// </summary>
    public string[] join_player;
    /// <summary>
    /// 总页数
    /// </summary>
    public int total_page;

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
            return "treasure_join_info";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_treasure_join_info";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as tos_player_treasure_join_info, which sends id and page. This reply
            // returns page but not id.
            return 131251;
        }

    }

    public override void Load(BinaryReader br)
    {

        // page and total_cnt are two Int32s read before the player list.
        this.page = br.ReadInt32();

        this.total_cnt = br.ReadInt32();

        // The UInt16 prefix counts the strings that follow, up to 65535. Because their lengths
        // vary, total_page can only be read after every string has been consumed.
        var count11 = br.ReadUInt16();
        var dt10 = new string[count11];
        for (int i = 0; i < count11; ++i)
        {
            dt10[i] = toc_base.LoadString(br);
        }

        this.join_player = dt10;

        // total_page comes after the list, unlike page and total_cnt, so its offset depends on the
        // list contents.
        this.total_page = br.ReadInt32();

        // sid closes the body.
        this.sid = br.ReadUInt32();

    }
}
