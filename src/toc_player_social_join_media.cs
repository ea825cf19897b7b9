/********************************************************************
	created:	2017/12/11   21:32
	file path: 	game.Network.TOC.GC2CenterProto.player.toc_player_social_join_media
	file base:	toc_player_social_join_media
	purpose:	
*********************************************************************/

using System.IO;
using System.Security.Cryptography;


/// <summary>
/// social
///返回加入自媒体逻辑信息
/// </summary>
internal class toc_player_social_join_media : toc_base
{
    /// <summary>
    /// 参数列表
    /// 是否领取加入奖励
    /// </summary>
    public bool join_reward;
    /// <summary>
    /// 是否领取分享奖励
    /// </summary>
    public bool share_reward;
    /// <summary>
    /// 是否已绑定邀请码
    /// </summary>
    public bool bind_invite_code;
    /// <summary>
    /// 今日新增邀请玩家的id
    /// </summary>
    public int[] invite_today;
    /// <summary>
    /// 总的绑定玩家数量，乘以某个倍数作为下次提取到账的收益
    /// </summary>
    public int invite_num;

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
            return "social_join_media";
        }
    }

    public override string Name
    {
        get
        {
            return "toc_player_social_join_media";
        }
    }

    public override int Id
    {
        get
        {
            // Key social_join_media groups this reply under the same player Typ as the talent and
            // treasure messages.
            return 131235;
        }

    }

    public override void Load(BinaryReader br)
    {

        // The three flags are single bytes in the order join_reward, share_reward,
        // bind_invite_code; nonzero means true.
        this.join_reward = br.ReadBoolean();

        this.share_reward = br.ReadBoolean();

        this.bind_invite_code = br.ReadBoolean();

        // The UInt16 prefix gives the number of Int32 ids that follow. For example, 2 ids take 2 +
        // 8 = 10 bytes, and a prefix of 0 gives an empty array.
        var count7 = br.ReadUInt16();
        var dt6 = new int[count7];
        for (int i = 0; i < count7; ++i)
        {
            dt6[i] = br.ReadInt32();
        }

        this.invite_today = dt6;

        // invite_num sits after the id list, so its position depends on the prefix being read
        // correctly.
        this.invite_num = br.ReadInt32();

        // sid ends the body: 3 flag bytes, the list, then two four-byte ints.
        this.sid = br.ReadUInt32();

    }
}
