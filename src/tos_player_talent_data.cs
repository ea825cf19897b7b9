/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_talent_data
	file base:	tos_player_talent_data
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 天赋数据
/// </summary>
internal class tos_player_talent_data : tos_base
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
            return "talent_data";
        }
    }

    public override string Name
    {
        get
        {
            return "tos_player_talent_data";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as toc_player_talent_data, whose reply returns used_talent and the talent
            // list.
            return 131246;
        }

    }

    /// <summary>
    /// Only sid is written; the request has no parameters.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }

}
