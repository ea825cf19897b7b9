using System.IO;

/// <summary>Buys a mall line at one of its prices (the index into the line's Price list).</summary>
internal class tos_player_buy_item : tos_base
{
	public int mall_id;
	public int price_index;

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
			return "buy_item";
		}
	}

	public override string Name
	{
		get
		{
			return "tos_player_buy_item";
		}
	}

	public override int Id
	{
		get
		{
			return 131077;
		}
	}

	public override void Save(BinaryWriter bw)
	{
		bw.Write(this.mall_id);
		bw.Write(this.price_index);
		bw.Write(this.sid);
	}
}
