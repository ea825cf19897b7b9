/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_exchange_talent
	file base:	toc_player_exchange_talent
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;



/// <summary>
/// 返回兑换天赋点数
/// </summary>
internal class toc_player_exchange_talent : toc_base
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
            return "exchange_talent";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_exchange_talent";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as tos_player_exchange_talent, which sends talent, money_type and sid; the
            // reply carries none of those values back.
            return 131248;
        }

    }

    /// <summary>
    /// The body holds nothing but the four-byte little-endian sid. If fewer than four bytes remain,
    /// BinaryReader throws EndOfStreamException.
    /// </summary>
    public override void Load(BinaryReader br)
    {

        this.sid = br.ReadUInt32();

    }
}
