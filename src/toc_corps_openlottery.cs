/*
 * Decodes a list of lottery box records and the sid; p_corps_lotterybox holds one record.
 */
using System.IO;

internal class p_corps_lotterybox
{
	public int box_id;
	public int lottery_id;
	public bool can_use;
}

internal class toc_corps_openlottery : toc_base
{
	public p_corps_lotterybox[] list;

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
			return "openlottery";
		}
	}

	public override string Name
	{
		get
		{
			return "toc_corps_openlottery";
		}
	}

	public override int Id
	{
		get
		{
			return 458777;
		}
	}

	public override void Load(BinaryReader br)
	{
		ushort num;
		p_corps_lotterybox[] array = new p_corps_lotterybox[(int)(num = br.ReadUInt16())];
		for (int i = 0; i < (int)num; i++)
		{
			// Each record is 9 bytes, two Int32 values then a one-byte Boolean, so a prefix of 2
			// is followed by 18 bytes before the 4-byte sid.
			p_corps_lotterybox box = new p_corps_lotterybox();
			box.box_id = br.ReadInt32();
			box.lottery_id = br.ReadInt32();
			box.can_use = br.ReadBoolean();
			array[i] = box;
		}
		this.list = array;
		this.sid = br.ReadUInt32();
	}
}
