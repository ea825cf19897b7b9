/*
 * Decodes a corps mall message: a length-prefixed list of box records, then a timestamp Int32 and
 * the trailing sid, all read in one fixed order.
 */
using System.IO;

internal class toc_corps_enter_mall : toc_base
{
	public p_corps_mallbox[] list;

	public int next_flush_timestamp;

	public override string Typ
	{
		get
		{
			return "corps";
		}
	}

	public override string Key
	{
		get
		{
			return "enter_mall";
		}
	}

	public override string Name
	{
		get
		{
			return "toc_corps_enter_mall";
		}
	}

	public override int Id
	{
		get
		{
			return 458781;
		}
	}

	public override void Load(BinaryReader br)
	{
		ushort num;
		p_corps_mallbox[] array = new p_corps_mallbox[(int)(num = br.ReadUInt16())];
		for (int i = 0; i < (int)num; i++)
		{
			p_corps_mallbox box = new p_corps_mallbox();
			box.box_id = br.ReadInt32();
			box.mall_id = br.ReadInt32();
			box.item_count = br.ReadInt32();
			// ReadBoolean consumes a single byte and reads any nonzero value as true, so this
			// field is one byte wide, unlike the Int32 fields around it.
			box.can_use = br.ReadBoolean();
			box.highest_bidder_id = br.ReadInt32();
			box.highest_bidder_name = toc_base.LoadString(br);
			box.highest_bid = br.ReadInt32();
			array[i] = box;
		}
		this.list = array;
		this.next_flush_timestamp = br.ReadInt32();
		this.sid = br.ReadUInt32();
	}
}
