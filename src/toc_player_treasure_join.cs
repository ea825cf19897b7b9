/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_treasure_join
	file base:	toc_player_treasure_join
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
///返回奇珍异宝参与
/// </summary>
internal class toc_player_treasure_join : toc_base
{
    /// <summary>
    /// 参数列表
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
            return "toc_player_treasure_join";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as tos_player_treasure_join, which sends the same id followed by sid.
            return 131252;
        }

    }

    public override void Load(BinaryReader br)
    {

        // The reply carries the treasure id back as an Int32 before the UInt32 sid, 8 bytes in
        // all.
        this.id = br.ReadInt32();

        this.sid = br.ReadUInt32();

    }
}
