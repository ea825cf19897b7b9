/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_exchange_talent
	file base:	tos_player_exchange_talent
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 兑换天赋点数
/// </summary>
internal class tos_player_exchange_talent : tos_base
{
    /// <summary>
    /// 天赋点数
    /// </summary>
    public int talent;
    /// <summary>
    /// 币种
    /// </summary>
    public string money_type;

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
            return "tos_player_exchange_talent";
        }
    }

    public override int Id
    {
        get
        {
            // Same Id as toc_player_exchange_talent, whose reply contains only sid.
            return 131248;
        }

    }

    /// <summary>
    /// Writes talent as an Int32, money_type through tos_base.SaveString, then sid. Because the
    /// string's encoded length varies, where sid sits depends on money_type.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.talent);
        tos_base.SaveString(bw, this.money_type);
        bw.Write(this.sid);
    }

}
