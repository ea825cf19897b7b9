/*
 * Player new_exchange_lottery request. Save writes item_id and then num as four-byte ints,
 * followed by sid. The property getters only return constant strings and the Id, so the two int
 * fields are the whole payload.
 */
using System.IO;

/// <summary>Exchanges diamonds for lottery stones: num stones of the item.</summary>
internal class tos_player_new_exchange_lottery : tos_base
{
	public int item_id;
	public int num;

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
			return "new_exchange_lottery";
		}
	}

	public override string Name
	{
		get
		{
			return "tos_player_new_exchange_lottery";
		}
	}

	public override int Id
	{
		get
		{
			return 131143;
		}
	}

	public override void Save(BinaryWriter bw)
	{
		bw.Write(this.item_id);
		bw.Write(this.num);
		bw.Write(this.sid);
	}
}
