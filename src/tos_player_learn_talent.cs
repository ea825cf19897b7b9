/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_learn_talent
	file base:	tos_player_learn_talent
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 学习天赋
/// </summary>
internal class tos_player_learn_talent : tos_base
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
            return "tos_player_learn_talent";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as toc_player_learn_talent, which reads the id back in the same position.
            return 131247;
        }

    }

    /// <summary>
    /// id goes first as a four-byte Int32, then sid; the reply reads the same two fields in the
    /// same order.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }

}
