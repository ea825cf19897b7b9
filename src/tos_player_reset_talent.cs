/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_reset_talent
	file base:	tos_player_reset_talent
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 重置天赋
/// </summary>
internal class tos_player_reset_talent : tos_base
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
            return "reset_talent";
        }
    }

    public override string Name
    {
        get
        {
            return "tos_player_reset_talent";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as toc_player_reset_talent, which also reads back only sid.
            return 131249;
        }

    }

    /// <summary>
    /// The request carries no fields besides sid.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {

        bw.Write(this.sid);
    }

}
