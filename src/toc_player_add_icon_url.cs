/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_add_icon_url
	file base:	toc_player_add_icon_url
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 字符串参数
///推送添加的头像url
/// </summary>
internal class toc_player_add_icon_url : toc_player_icon_url_data
{
    /// <summary>
    /// Typ, Key, Name and Id are fixed constants per class, so every instance of this push
    /// describes itself the same way.
    /// </summary>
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
            return "add_icon_url";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_add_icon_url";
        }
    }

    public override int Id
    {
        get
        {
            // The payload layout matches set_icon_url and del_icon_url; only these identifiers
            // tell the three messages apart.
            return 131230;
        }

    }

    /// <summary>
    /// Reads in wire order: a UInt16 count, that many strings through toc_base.LoadString, the
    /// Int32 cur_index, then the UInt32 sid. A count of 0 yields an empty array, not null. Each
    /// read starts where the previous one stopped, so the order here must match the sender exactly.
    /// </summary>
    public override void Load(BinaryReader br)
    {
        var count4 = br.ReadUInt16();
        var dt3 = new string[count4];
        for (int i = 0; i < count4; ++i)
        {
            dt3[i] = toc_base.LoadString(br);
        }

        this.url_list = dt3;

        this.cur_index = br.ReadInt32();

        this.sid = br.ReadUInt32();

    }
}
