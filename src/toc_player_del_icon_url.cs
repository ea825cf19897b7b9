/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_del_icon_url
	file base:	toc_player_del_icon_url
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 字符串参数
///推送删除头像url
/// </summary>
internal class toc_player_del_icon_url : toc_player_icon_url_data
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
            return "del_icon_url";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_del_icon_url";
        }
    }

    public override int Id
    {
        get
        {
            // This message shares its body layout with add_icon_url and set_icon_url, so only Id,
            // Key and Name separate a delete push from the others.
            return 131232;
        }

    }

    /// <summary>
    /// The UInt16 prefix caps url_list at 65535 entries. The strings are read one after another, so
    /// cur_index and sid are found only after every string has been consumed. A prefix of 0 leaves
    /// url_list empty and reads cur_index straight after the two count bytes.
    /// </summary>
    public override void Load(BinaryReader br)
    {
        var count6 = br.ReadUInt16();
        var dt5 = new string[count6];
        for (int i = 0; i < count6; ++i)
        {
            dt5[i] = toc_base.LoadString(br);
        }

        this.url_list = dt5;

        this.cur_index = br.ReadInt32();

        this.sid = br.ReadUInt32();

    }
}
