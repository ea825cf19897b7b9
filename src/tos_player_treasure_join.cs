/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_treasure_join
	file base:	tos_player_treasure_join
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 奇珍异宝参与玩家
/// </summary>
internal class tos_player_treasure_join : tos_base
{
    /// <summary>
    /// 奇珍异宝id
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
            return "treasure_join";
        }
    }

    public override string Name
    {
        get
        {
            return "tos_player_treasure_join";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as toc_player_treasure_join, whose reply returns the id in the same
            // position.
            return 131252;
        }

    }

    public override void Save(BinaryWriter bw)
    {
        // id is written as an Int32 before sid, so the body puts four id bytes ahead of sid.
        bw.Write(this.id);
        bw.Write(this.sid);
    }

}
