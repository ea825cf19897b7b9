/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOS.GC2CenterProto.player.tos_player_new_offline_chat_msgs
	file base:	tos_player_new_offline_chat_msgs
	purpose:	 
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// 拉取离线聊天信息
/// </summary>
internal class tos_player_new_offline_chat_msgs : tos_base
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
            return "new_offline_chat_msgs";
        }
    }

    public override string Name
    {
        get
        {
            return "tos_player_new_offline_chat_msgs";
        }
    }

    public override int Id
    {
        get
        {
            // The Key new_offline_chat_msgs groups this request under the player Typ.
            return 131244;
        }

    }

    /// <summary>
    /// Only sid is written; the request carries no filter or paging fields.
    /// </summary>
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }

}
