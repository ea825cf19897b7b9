using System.IO;

/// <summary>Sends a mall line, bought at one of its prices, to a friend by mail with a message.</summary>
internal class tos_player_send_mail_gift : tos_base
{
	public long friend_id;
	public int mall_id;
	public int price_index;
	public string msg;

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
			return "send_mail_gift";
		}
	}

	public override string Name
	{
		get
		{
			return "tos_player_send_mail_gift";
		}
	}

	public override int Id
	{
		get
		{
			return 131099;
		}
	}

	public override void Save(BinaryWriter bw)
	{
		bw.Write(this.friend_id);
		bw.Write(this.mall_id);
		bw.Write(this.price_index);
		tos_base.SaveString(bw, this.msg);
		bw.Write(this.sid);
	}
}
