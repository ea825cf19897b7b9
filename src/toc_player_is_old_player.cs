/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_is_old_player
	file base:	toc_player_is_old_player
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 返回是否老玩家
/// </summary>
internal class toc_player_is_old_player : toc_base
{
    /// <summary>
    /// 参数列表
    /// true是老玩家
    /// </summary>
    public bool result;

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
            return "toc_player_is_old_player";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as tos_player_is_old_player, whose request body is only sid.
            return 131245;
        }

    }

    public override void Load(BinaryReader br)
    {

        // Reads one byte: any nonzero value becomes true, zero becomes false. The four-byte sid
        // follows immediately, so the whole body is 5 bytes.
        this.result = br.ReadBoolean();

        this.sid = br.ReadUInt32();

    }
}
