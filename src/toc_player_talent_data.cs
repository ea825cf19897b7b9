/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_talent_data
	file base:	toc_player_talent_data
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Holds one talent entry. toc_player_talent_data.Load fills it from three consecutive Int32s,
/// floor, index and level, 12 bytes per entry.
/// </summary>
public class Talent_info
{
    public int floor;

    public int index;

    public int level;

}

/// <summary>
/// 天赋数据
/// 返回天赋数据
/// </summary>
internal class toc_player_talent_data : toc_base
{
    /// <summary>
    /// 参数列表
    /// 已经使用的天赋
    /// </summary>
    public int used_talent;
    /// <summary>
    /// 拥有的天赋
    /// </summary>
    public Talent_info[] talent_ids;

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
            return "talent_data";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_talent_data";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as tos_player_talent_data, whose request body is only sid.
            return 131246;
        }

    }

    public override void Load(BinaryReader br)
    {

        // used_talent comes before the list and is read separately; nothing here derives it from
        // talent_ids.
        this.used_talent = br.ReadInt32();

        Talent_info[] PlayerTalents;
        // The UInt16 prefix gives the entry count. For example, 5 entries take 2 + 5 × 12 = 62
        // bytes, and 0 entries leave an empty array.
        var count9 = br.ReadUInt16();
        PlayerTalents = new Talent_info[count9];
        for (int i = 0; i < count9; ++i)
        {
            Talent_info Talent;
            Talent = new Talent_info();
            // The fields are read in the fixed order floor, index, level; swapping any two would
            // silently mix up the values, because all three are Int32.
            Talent.floor = br.ReadInt32();
            Talent.index = br.ReadInt32();
            Talent.level = br.ReadInt32();
            PlayerTalents[i] = Talent;
        }

        this.talent_ids = PlayerTalents;

        // sid follows the last entry.
        this.sid = br.ReadUInt32();

    }
}
