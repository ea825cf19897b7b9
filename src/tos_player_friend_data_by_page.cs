/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_friend_data_by_page
	file base:	tos_player_friend_data_by_page
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 分页拉取好友
/// </summary>
internal class tos_player_friend_data_by_page : tos_base
{
    /// <summary>
    /// Page to fetch. The reply toc_player_friend_data_by_page returns page, start, count and the
    /// records.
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
            return "friend_data_by_page";
        }
    }

    public override string Name
    {
        get
        {
            return "tos_player_friend_data_by_page";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id and Key as toc_player_friend_data_by_page.
            return 131253;
        }

    }

    /// <summary>
    /// Writes page first, then sid; the fans and black-list requests use the same two-field layout.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.page);
        bw.Write(this.sid);
    }

}
