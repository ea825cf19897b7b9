/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_fans_data_by_page
	file base:	tos_player_fans_data_by_page
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 分页拉取粉丝
/// </summary>
internal class tos_player_fans_data_by_page : tos_base
{
    /// <summary>
    /// Page to fetch. toc_player_fans_data_by_page echoes it back together with start and count.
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
            return "fans_data_by_page";
        }
    }

    public override string Name
    {
        get
        {
            return "tos_player_fans_data_by_page";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id and Key as toc_player_fans_data_by_page, which carries the page of records
            // back.
            return 131254;
        }

    }

    /// <summary>
    /// The body is page as four bytes, followed by sid.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.page);
        bw.Write(this.sid);
    }

}
