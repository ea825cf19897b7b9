/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_treasure_join_info
	file base:	tos_player_treasure_join_info
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 获取奇珍异宝参加玩家列表
/// </summary>
internal class tos_player_treasure_join_info : tos_base
{
    /// <summary>
    /// 奇珍异宝id
    /// </summary>
    public int id;
    /// <summary>
    /// 页数
    /// </summary>
    public int page;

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
            return "tos_player_treasure_join_info";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as toc_player_treasure_join_info; its reply returns page and total_page but
            // not id.
            return 131251;
        }

    }

    /// <summary>
    /// Writes id, then page, as two four-byte Int32s, then sid. Swapping the first two writes would
    /// not fail, since both are Int32; the receiver would simply read each value as the other.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.page);
        bw.Write(this.sid);
    }

}
