/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_reset_talent
	file base:	toc_player_reset_talent
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 返回重置天赋
/// </summary>
internal class toc_player_reset_talent : toc_base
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
            return "toc_player_reset_talent";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as tos_player_reset_talent. Neither side carries anything but sid.
            return 131249;
        }

    }

    public override void Load(BinaryReader br)
    {

        // The whole body is the UInt32 sid. The reply reports no new talent state; the reset's
        // result has to be read from other messages.
        this.sid = br.ReadUInt32();

    }
}
