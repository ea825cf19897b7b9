/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_black_data_by_page
	file base:	tos_player_black_data_by_page
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 分页拉取黑名单
/// </summary>
internal class tos_player_black_data_by_page : tos_base
{
    /// <summary>
    /// Page number to request, written as a four-byte little-endian Int32.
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
            return "black_data_by_page";
        }
    }

    public override string Name
    {
        get
        {
            return "tos_player_black_data_by_page";
        }
    }

    public override int Id
    {
        get
        {
            // The Key black_data_by_page follows the same paging pattern as friend_data_by_page
            // and fans_data_by_page.
            return 131255;
        }

    }

    /// <summary>
    /// Writes page then sid, so the receiver must read them in that order.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.page);
        bw.Write(this.sid);
    }

}
