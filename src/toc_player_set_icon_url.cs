/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_set_icon_url
	file base:	toc_player_set_icon_url
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 字符串参数
///推送已有的头像url
/// </summary>
internal class toc_player_set_icon_url : toc_player_icon_url_data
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
            return "set_icon_url";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_set_icon_url";
        }
    }

    public override int Id
    {
        get
        {
            // Its Id falls between add_icon_url and del_icon_url, and all three share one body
            // layout. This message carries the full current list rather than one change.
            return 131231;
        }

    }

    /// <summary>
    /// Reads a UInt16 count, that many strings, then cur_index and sid as four-byte values. For
    /// example, a count of 2 means two LoadString calls before cur_index is read.
    /// </summary>
    public override void Load(BinaryReader br)
    {
        var count5 = br.ReadUInt16();
        var dt4 = new string[count5];
        for (int i = 0; i < count5; ++i)
        {
            dt4[i] = toc_base.LoadString(br);
        }

        this.url_list = dt4;

        this.cur_index = br.ReadInt32();

        this.sid = br.ReadUInt32();

    }
}
