/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_treasure_info
	file base:	tos_player_treasure_info
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 获取奇珍异宝信息
/// </summary>
internal class tos_player_treasure_info : tos_base
{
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
            return "tos_player_treasure_info";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as toc_player_treasure_info, which returns end_time and the item list.
            return 131250;
        }

    }

    /// <summary>
    /// The request body is sid alone.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }

}
