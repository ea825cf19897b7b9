/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_is_old_player
	file base:	tos_player_is_old_player
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 是否老玩家
/// </summary>
internal class tos_player_is_old_player : tos_base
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
            return "is_old_player";
        }
    }

    public override string Name
    {
        get
        {
            return "tos_player_is_old_player";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as toc_player_is_old_player, whose reply adds a one-byte result ahead of its
            // sid.
            return 131245;
        }

    }

    /// <summary>
    /// The request has no fields of its own; only sid is written.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }

}
