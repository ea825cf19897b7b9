/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_learn_talent
	file base:	toc_player_learn_talent
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
///返回学习天赋
/// </summary>
internal class toc_player_learn_talent : toc_base
{
    /// <summary>
    /// id
    /// </summary>
    public int id;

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
            return "learn_talent";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_learn_talent";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as tos_player_learn_talent, which writes id then sid, so the reply uses the
            // same two-field layout.
            return 131247;
        }

    }

    public override void Load(BinaryReader br)
    {

        // id is a four-byte little-endian Int32 read before sid; the body is 8 bytes in all.
        this.id = br.ReadInt32();

        this.sid = br.ReadUInt32();

    }
}
